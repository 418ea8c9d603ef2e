/*
 * Converts between a depth fraction and world positions, where 0 is the near edge and 1 the far
 * edge of the play space. It also interpolates the x, floor and ceiling limits linearly between
 * the near and far values in Constants. Other scripts pass fractions in and get coordinates out.
 */
using UnityEngine;

public class MathHelper : MonoBehaviour 
{
    public static MathHelper Instance;

	// Turns terrible, wonderful, perfect math into less-terrible math.

	void Awake() 
	{ 
		Instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}

    public float GetPositionZForPctDistance( float pctDistance )
    {
        float zHackFactor = 23.7f;

        // Fraction 0 gives z = -8.7, and fraction 1 gives -8.7 + 23.7 = 15.
        return -8.7f + pctDistance * zHackFactor;
    }

    public float GetPctDistance( float z )
    {
        // The inverse of GetPositionZForPctDistance. The range is 15 + 8.7 = 23.7, so z = 15 gives
        // (15 + 8.7) / 23.7 = 1 and z = -8.7 gives 0.
        float depthRange = 15f + Mathf.Abs( -8.7f );
        return (z + Mathf.Abs( -8.7f )) / depthRange;
    }

    public float GetMaxXForPctDistance( float pctDistance )
    {
        float distance = Constants.FAR_MAX_X - Constants.NEAR_MAX_X;

        return Constants.NEAR_MAX_X + pctDistance * distance;
    }

    public float GetCeilingForPctDistance( float pctDistance )
    {
        float distance = Constants.FAR_CEILING - Constants.NEAR_CEILING;

        return Constants.NEAR_CEILING + pctDistance * distance;
    }

    public float GetFloorForPctDistance( float pctDistance )
    {
        float distance = Constants.FAR_FLOOR - Constants.NEAR_FLOOR;

        return Constants.NEAR_FLOOR + pctDistance * distance;
    }

    public Vector3 GetTargetPosition( float pctX, float pctY )
    {
        float distance = Constants.FAR_CEILING - Constants.FAR_FLOOR;

        // z is fixed at 15, the far edge. A pctX from -1 to 1 spans the far width from side to
        // side, and a pctY from 0 to 1 runs from far floor to far ceiling.
        return new Vector3( pctX * Constants.FAR_MAX_X, Constants.FAR_FLOOR + distance * pctY, 15f );
    }

    public float GetFarYForPctY( float pctY, float offsetFromCeiling ) 
    {
        float distance = Constants.FAR_CEILING - Constants.FAR_FLOOR;
        // offsetFromCeiling is simply added on top of the interpolated height.
        return Constants.FAR_FLOOR + pctY * distance + offsetFromCeiling;
    }

    public float GetNearYForPctY( float pctY, float offsetFromCeiling ) 
    {
        float distance = Constants.NEAR_CEILING - Constants.NEAR_FLOOR;
        return Constants.NEAR_FLOOR + pctY * distance + offsetFromCeiling;
    }

    public float GetFarXForPctX( float pctX ) 
    {
        return Constants.FAR_MAX_X * pctX;
    }

    public float GetNearXForPctX( float pctX )
    {
        return Constants.FAR_MAX_X * pctX;
    }
}
