/*
 * Lists playback commands: play, pause, stop and restart.
 */
using UnityEngine;

public enum PlaybackEnum {PLAY, PAUSE, STOP, RESTART};
