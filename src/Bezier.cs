/*
 * Evaluates a cubic curve in three dimensions from four control points. The constructor stores the
 * points and Setup computes the coefficients A, B and C once per axis, so that GetPosition only
 * evaluates A·t³ + B·t² + C·t + p0.
 */
using UnityEngine;

public class Bezier
{
    private Vector3 p0 = Vector3.zero;  //始点
    private Vector3 p1 = Vector3.zero;  //中間点1
    private Vector3 p2 = Vector3.zero;  //中間点2
    private Vector3 p3 = Vector3.zero;  //終端
    private Vector3 A = Vector3.zero;
    private Vector3 B = Vector3.zero;
    private Vector3 C = Vector3.zero;

    public Bezier(Vector3 p0, Vector3 p1,Vector3 p2,Vector3 p3)
    {
        this.p0 = p0;
        this.p1 = p1;
        this.p2 = p2;
        this.p3 = p3;

        Setup();
    }

    void Setup()
    {
        C.x = 3f * (p0.x + p1.x - p0.x);
        B.x = 3f * (p3.x + p2.x - (p0.x + p1.x)) - C.x;
        // A is chosen so that the terms sum to p3 at t = 1, so the curve gives p0 at t = 0 and p3
        // at t = 1.
        A.x = p3.x - p0.x - C.x - B.x;

        C.y = 3f * (p0.y + p1.y - p0.y);
        B.y = 3f * (p3.y + p2.y - (p0.y + p1.y)) - C.y;
        A.y = p3.y - p0.y - C.y - B.y;

        C.z = 3f * (p0.z + p1.z - p0.z);
        B.z = 3f * (p3.z + p2.z - (p0.z + p1.z)) - C.z;
        A.z = p3.z - p0.z - C.z - B.z;
    }

    public Vector3 GetPosition(float t)
    {
        float t2 = t * t;
        float t3 = t * t * t;

        float x = A.x * t3 + B.x * t2 + C.x * t + p0.x;
        float y = A.y * t3 + B.y * t2 + C.y * t + p0.y;
        float z = A.z * t3 + B.z * t2 + C.z * t + p0.z;

        return new Vector3(x, y, z);
    }
}
