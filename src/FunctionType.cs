/*
 * Lists six trigonometric functions: sine, cosine, tangent and their three inverses.
 */
using UnityEngine;

public enum FunctionType {SIN, COS, TAN, ASIN, ACOS, ATAN};
