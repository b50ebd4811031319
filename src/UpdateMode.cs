/*
 * Names the three Unity frame callbacks: Update, FixedUpdate and LateUpdate.
 */
using UnityEngine;

public enum UpdateMode {UPDATE, FIXED_UPDATE, LATE_UPDATE};
