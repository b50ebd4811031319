/*
 * Defines audio sub-item kinds and the modes for picking among sub-items.
 */
using UnityEngine;

public enum AudioSubItemType {Clip, Item};
public enum AudioPickSubItemMode {Disabled, Random, RandomNotSameTwice, Sequence, SequenceWithRandomStart, AllSimultaneously, TwoSimultaneously};
