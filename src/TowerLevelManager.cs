/*
 * Switches the level between inside and outside views of the tower and wraps objects around its
 * horizontal edges. EnterTower and LeaveTower activate one group list and deactivate the other.
 * They call SetInside or SetOutside on every active AInsideOutsideComponent and set the
 * TowerEffect value. In edit mode, Update pins the object to levelPosition and sizes the
 * background to levelWidth. In play mode, Start hides the background and starts outside.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using TALVADOR;

[ExecuteInEditMode]
public class TowerLevelManager : MonoBehaviour
{
    public Vector3 levelPosition = new Vector3(0, 0, -10);
    public GameObject levelBg;
    public IntVariable levelWidth;

    public List<GameObject> insideGroups = new List<GameObject>();
    public List<GameObject> outsideGroups = new List<GameObject>();

    public bool isOutside = true;

    public PostProcessVolume postProcessVolume;

    void Start()
    {
        if(Application.isPlaying)
        {
            levelBg.SetActive(false);
            LeaveTower();
        }
        else
        {
            levelBg.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!Application.isPlaying)
        {
            if (levelBg.transform.localScale.x != levelWidth.Value)
            {
                levelBg.transform.localScale = new Vector3(levelWidth.Value, 1000, 1);
            }

            if (levelBg.transform.localPosition != Vector3.zero)
            {
                levelBg.transform.localPosition = Vector3.zero;
            }

            if (transform.position != levelPosition) {
                transform.position = levelPosition;
            }
        }
        
    }

    public void GoThroughDoor() {
        if (isOutside)
        {
            EnterTower(); 
        }
        else
        {
            LeaveTower();
        }

    }

    public void EnterTower() {
        isOutside = false;

        insideGroups.ForEach(go => go.SetActive(true));
        outsideGroups.ForEach(go => go.SetActive(false));

        // FindObjectsOfType skips inactive objects, so only components active after the group
        // switch above are updated.
        foreach (AInsideOutsideComponent insideOutsideComponent in FindObjectsOfType<AInsideOutsideComponent>()) {
            insideOutsideComponent.SetInside();
        }
        TowerEffect settings;
        // If the profile has no TowerEffect, nothing is set; Override also marks the parameter as
        // overridden so the volume applies it.
        if(postProcessVolume.profile.TryGetSettings(out settings))
        {
            settings.isInside.Override(1);
        }
    }

    public void LeaveTower() {
        isOutside = true;

        insideGroups.ForEach(go => go.SetActive(false));
        outsideGroups.ForEach(go => go.SetActive(true));

        foreach (AInsideOutsideComponent insideOutsideComponent in FindObjectsOfType<AInsideOutsideComponent>())
        {
            insideOutsideComponent.SetOutside();
        }
        TowerEffect settings;
        if (postProcessVolume.profile.TryGetSettings(out settings))
        {
            settings.isInside.Override(0);
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        PlayerTeleport teleport = other.GetComponent<PlayerTeleport>();
        MirroredElement mirroredElement = other.GetComponent<MirroredElement>();

        if (teleport != null || mirroredElement != null)
        {
            // Leaving at negative x adds the width and otherwise subtracts it. For example, width
            // 20 and an exit at x -10.5 move the object to 9.5.
            var plusOrMinus = other.transform.position.x < 0 ? levelWidth.Value : -levelWidth.Value;
            other.transform.position = AddXToPos(plusOrMinus, other.transform.position);
            HittableShape hittableShape = other.GetComponent<HittableShape>();
            if(hittableShape != null) {
                // Shifting both stored poses keeps a hittable shape from sliding back across the
                // level toward its old target.
                hittableShape.targetPosition = AddXToPos(plusOrMinus, hittableShape.targetPosition);
                hittableShape.initialPosition = AddXToPos(plusOrMinus, hittableShape.initialPosition);
            }
        }
    }

    Vector3 AddXToPos(float add, Vector3 pos) {
        return new Vector3(pos.x + add, pos.y, pos.z);
    }

    public void ToogleDisplay()
    {
        if (isOutside)
        {
            EnterTower();
        }
        else
        {
            LeaveTower();
        }
    }
}
