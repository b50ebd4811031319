/*
 * Names the GUI input events: press, release, roll out and roll over.
 */
using UnityEngine;

public enum GUIEventType {PRESS, RELEASE, ROLL_OUT, ROLL_OVER};
