/*
 * Start takes the HammerSpecific from the SimWeaponManager on the same object and looks under the
 * object named "Z_HammerRoot" for the moving hammer and its Up and Down pose markers. HandleDown
 * only changes the state and plays the cock sound. PlaceHammer moves the model; it runs at Start,
 * one frame after a release, and whenever ForceHammerState sets a state from outside.
 */
using System;
using System.Collections;
using UnityEngine;

// The hammer of the simulator's gun: pulled back it cocks (Down), a cocked hammer that can half-cock is let down to
// half-cock (Moving), and firing or decocking lets it fall (Up). A locked or disengaged hammer does not move; a touch
// moves it once, until it is released.
[Serializable]
public class LogicHammer : MonoBehaviour
{
    private HammerSpecific _hammer;

    private Transform hammer;

    private Transform hammerUp;

    private Transform hammerDown;

    private SimWeaponManager controller_weaponManager;

    private SimManager controller_simManager;

    private bool touched;

    public virtual void Start()
    {
        this.controller_weaponManager = ((SimWeaponManager)this.gameObject.GetComponent(typeof(SimWeaponManager)));
        this.controller_simManager = ((SimManager)this.gameObject.GetComponent(typeof(SimManager)));
        this._hammer = this.controller_weaponManager.hammerClass;
        GameObject root = GameObject.Find("Z_HammerRoot");
        if (root)
        {
            foreach (Transform child in root.transform)
            {
                // "Up" is checked first. A child whose name has neither word becomes the moving
                // hammer, and if there are several, the last one found is used.
                if (child.name.Contains("Up"))
                    this.hammerUp = child;
                else if (child.name.Contains("Down"))
                    this.hammerDown = child;
                else
                    this.hammer = child;
            }
        }
        this.PlaceHammer();
    }

    public virtual void HandleDown()
    {
        if (this.touched || this._hammer.locked || this._hammer.disengaged)
            return;
        this.touched = true;
        if (this._hammer.hammerState != HingeState.Down)
        {
            this._hammer.hammerState = HingeState.Down;
            this.controller_simManager.PlaySound(this._hammer.cockSound);
        }
        else if (this._hammer.canHalfCock)
        {
            // Reached only when the hammer is already Down; without canHalfCock it stays Down, and
            // half-cocking plays no sound.
            this._hammer.hammerState = HingeState.Moving;
        }
    }

    public virtual IEnumerator HandleRelease()
    {
        // The one-frame wait comes before touched is cleared, so another press in the same frame
        // is still ignored.
        yield return null;
        this.touched = false;
        this.PlaceHammer();
    }

    public virtual void ForceHammerState(HingeState newState)
    {
        this._hammer.hammerState = newState;
        this.PlaceHammer();
    }

    private void PlaceHammer()
    {
        if (!this.hammer || !this.hammerUp || !this.hammerDown)
            return;
        // Down maps to 1, Moving to 0.5 and Up to 0, so a half-cocked hammer sits midway between
        // the two markers in both angle and position.
        float cocked = this._hammer.hammerState == HingeState.Down ? 1f : (this._hammer.hammerState == HingeState.Moving ? 0.5f : 0f);
        this.hammer.rotation = Quaternion.Slerp(this.hammerUp.rotation, this.hammerDown.rotation, cocked);
        this.hammer.position = Vector3.Lerp(this.hammerUp.position, this.hammerDown.position, cocked);
    }
}
