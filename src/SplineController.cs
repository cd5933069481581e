/*
 * Carries the startMoving flag that SplineInterpolator checks before moving the ball.
 */
using UnityEngine;

public class SplineController : MonoBehaviour
{
    public bool startMoving;
    public SplineInterpolator mSplineInterp;
}
