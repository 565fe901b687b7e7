using System;
using UnityEngine;

[Serializable]
public class LogicSafety : MonoBehaviour
{
    private SafetyProperties _safety;

    /// <summary>
    /// Moving lever that HandleDown snaps onto each state pose; taken from the Z_SafetyRoot child
    /// named Z_Safety or Z_SafetyLever.
    /// </summary>
    private Transform safety;

    /// <summary>
    /// Signed position in the state cycle: its absolute value is the current state, and a negative
    /// value means the lever is stepping back toward state 0.
    /// </summary>
    private int safetyIndex;

    /// <summary>
    /// Pose targets in child order, so entry i pairs with _safety.safetyStates[i].
    /// </summary>
    private Transform[] safetyStates;

    private SimWeaponManager controller_weaponManager;

    private SimManager controller_simManager;

    public virtual void Start()
    {
        this.controller_weaponManager = ((SimWeaponManager)this.gameObject.GetComponent(typeof(SimWeaponManager)));
        this.controller_simManager = ((SimManager)this.gameObject.GetComponent(typeof(SimManager)));
        this._safety = this.controller_weaponManager.safetyProperties;
        // State 0 is forced to leave the safety off.
        this._safety.safetyStates[0].engagesSafety = false;
        UnityScript.Lang.Array stateList = new UnityScript.Lang.Array();
        Transform root = GameObject.Find("Z_SafetyRoot").transform;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(root);
        while (enumerator.MoveNext())
        {
            object current = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(enumerator.Current);
            if (!(current is UnityEngine.Transform))
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.Transform));
            var child = ((UnityEngine.Transform)current);
            if (child.name == "Z_Safety" || child.name == "Z_SafetyLever")
            {
                this.safety = child;
            }
            else
            {
                stateList.Add(child);
            }
        }
        this.safetyStates = ((Transform[])new UnityScript.Lang.Array(stateList).ToBuiltin(typeof(Transform)));
    }

    public virtual void HandleDown()
    {
        // Input is locked before the slide check, so a blocked press still waits for release.
        controller_simManager.LockInputUntilRelease();
        SlideSpecific slideClass = controller_weaponManager.slideClass;
        bool slideAllowed = false;
        // Void means any slide position is accepted.
        if (_safety.requiredSlidePosition == SlidePosition.Void)
        {
            slideAllowed = true;
        }
        else if (_safety.requiredSlidePosition == slideClass.position)
        {
            slideAllowed = true;
        }
        if (slideAllowed)
        {
            // Ping-pong stepping: with three states the index runs 0,1,2,-1,0,1,2, so states go
            // 0,1,2,1,0,1,2; with two it toggles 0,1,0.
            if (safetyIndex >= UnityScript.Lang.Extensions.get_length(safetyStates) - 1)
                safetyIndex *= -1;
            safetyIndex++;
            Transform target = safetyStates[Mathf.Abs(safetyIndex)];
            safety.rotation = target.rotation;
            safety.position = target.position;
            // Same absolute index as the pose, so the lever's look and the state's effects stay
            // paired.
            SafetyFunctions safetyFunctions = _safety.safetyStates[Mathf.Abs(safetyIndex)];
            _safety.safetyEngaged = safetyFunctions.engagesSafety;
            controller_weaponManager.slideClass.locked = safetyFunctions.locksSlide;
            controller_weaponManager.hammerClass.locked = safetyFunctions.locksHammer;
            controller_weaponManager.hammerClass.disengaged = safetyFunctions.disengagesHammer;
            // Decocking states force the hammer up on entry.
            if (safetyFunctions.decocks)
                controller_weaponManager.hammerClass.logicController.ForceHammerState(HingeState.Up);
            AudioHandler.PlaySound(AudioHandler.aUIOff);
        }
    }

    public virtual void Main()
    {
    }

    public LogicSafety()
    {
    }
}
