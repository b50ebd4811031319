/*
 * Names the two ways a force value is applied: acceleration or velocity.
 */
using UnityEngine;

public enum ForceType {ACCELERATION, VELOCITY};
