/*
 * Declares callbacks for committed keyboard input on a focusable control and for value changes on
 * a UI object.
 */
using UnityEngine;

/// Delegates
public delegate void EZKeyboardCommitDelegate( IKeyFocusable control );
public delegate void EZValueChangedDelegate( IUIObject obj );
