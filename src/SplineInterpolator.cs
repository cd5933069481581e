using UnityEngine;

public class SplineInterpolator : MonoBehaviour
{
    private GameController gC;
    private SplineController splineController;

    void Start()
    {
        gC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        splineController = GetComponent<SplineController>();
    }

    /// <summary>
    /// Once started, moves the ball toward the next spline point at ballSpeed units a second and
    /// stops at the last point.
    /// </summary>
    void Update()
    {
        if (!splineController.startMoving || gC.splinePositionNumber >= gC.splinePointsPositionList.Count)
        {
            return;
        }
        Vector3 target = gC.splinePointsPositionList[gC.splinePositionNumber];
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, gC.ballSpeed * Time.deltaTime);
        if (transform.localPosition == target)
        {
            gC.splinePositionNumber++;
        }
    }
}
