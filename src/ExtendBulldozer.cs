/*
 * Moves an object repeatedly along one segment of a point path at a fixed speed, shrinking it as
 * it nears the segment end and regrowing it at the segment start. CreatePathInfo turns an angle
 * into a segment and a fraction along it, Setup places the object there, and Update then moves it
 * each frame, picks one of four fixed model rotations from the movement direction and toggles the
 * ground smoke. Update dereferences path, so Setup must run before Unity's first Update call.
 */
using UnityEngine;
using ExtendBulldozerInfo = ExtendBulldozer.PathInfo;


// 解放ギミック
public class ExtendBulldozer : MonoBehaviour
{
    /// <summary>
    /// Quadrant of the movement direction, chosen from the signs of velocity x and y in
    /// UpdateRotate.
    /// </summary>
    private enum DiagonalDirection
    {
        LeftTop = 0,
        LeftBottom,
        RightTop,
        RightBottom,
    }
    
    /// <summary>
    /// A polyline plus a current segment: startId and endId index paths, and rate is the fraction
    /// from start to end, so 0 is StartPos and 1 is EndPos.
    /// </summary>
    public class PathInfo
    {
        
        public Vector3[] paths;
        public int startId;
        public int endId;
        public float rate;
        
        public Vector3 StartPos()
        {
            return paths[startId];
        }
        
        public Vector3 EndPos()
        {
            return paths[endId];    
        }
        
        public Vector3 NowPos()
        {
            // Linear interpolation: with StartPos (0,0,0), EndPos (100,0,0) and rate 0.25 the
            // result is (25,0,0).
            Vector3 diff = EndPos() - StartPos();
            return StartPos() + diff * rate; 
        }

        /// <summary>
        /// Advances to the next segment with wraparound and resets rate; with 4 points, startId 3
        /// moves to 0 with endId 1, and startId 2 moves to 3 with endId wrapping to 0.
        /// </summary>
        public void StepNext()
        {
            startId++;
            if( startId >= paths.Length )
            {
                startId = 0;
            }

            endId = startId + 1;
            if( endId >= paths.Length )
            {
                endId = 0;
            }
            
            rate = 0.0f;
        }
    };
    
    [SerializeField]
    GameObject model;
    
    [SerializeField]
    ParticleSystem groundSmoke;
    
    [SerializeField]
    ParticleSystem bressSmoke;
    
    /// <summary>
    /// Current segment; null until Setup runs.
    /// </summary>
    ExtendBulldozerInfo path;
    
    /// <summary>
    /// Speed in world units per second along the segment; the ground smoke is on only while this is
    /// positive.
    /// </summary>
    public float velocityValue;

    public bool isValidParticle = true;

    public bool isValidLoop = true;

    Vector3 velocity = Vector3.zero;
   
    DiagonalDirection rotateType = DiagonalDirection.LeftBottom; 
    
    /// <summary>
    /// Set once the shrink tween has started so it starts only once per pass; cleared when the
    /// object is reset to the start.
    /// </summary>
    bool isRemove = false;
    
    /// <summary>
    /// Places the object on the path at the angle and runs Update once, so rotation and smoke state
    /// are set before the first frame; that call also moves the object by velocityValue times the
    /// current deltaTime.
    /// </summary>
    public void Setup( float degree, Vector3[] paths)
    {
        this.path = CreatePathInfo( degree, paths );
        
        transform.position = path.NowPos();

        Update();
    }

    /// <summary>
    /// Each 90-degree span maps to one segment, with the remainder as rate. For example 135 gives
    /// startId 1, rate 0.5, endId 2; 300 gives startId 3, rate about 0.33 and, for a 4-point path,
    /// endId 0. An angle below 0 or from 360 up falls through every branch and keeps startId 0 and
    /// rate 0. paths needs more than startId entries or the position lookups go out of range.
    /// </summary>
    public static ExtendBulldozerInfo CreatePathInfo( float degree, Vector3[] paths )
    {
        ExtendBulldozerInfo path = new ExtendBulldozerInfo();
        path.paths = paths;
        path.rate = 0.0f;
        path.startId = 0;

        if( 0.0f <= degree && degree < 90.0f )
        {
            path.startId = 0;
            path.rate = degree / 90.0f;
        }
        else if( 90.0f <= degree && degree < 180.0f )
        {
            path.startId = 1;
            path.rate = (degree - 90.0f) / 90.0f;
        }
        else if( 180.0f <= degree && degree < 270.0f )
        {
            path.startId = 2;
            path.rate = (degree - 180.0f) / 90.0f;
        }
        else if( 270.0f <= degree && degree < 360.0f )
        {
            path.startId = 3;
            path.rate = (degree - 270.0f) / 90.0f;
        }

        path.endId = path.startId + 1;
        if( path.endId >= paths.Length )
        {
            path.endId = 0;
        }

        return path;
    }
    
    void UpdateRotate()
    {
        // Zero x counts as left and zero y as bottom, so a zero velocity gives LeftBottom.
        if( this.velocity.y > 0.0f )
        {
            if( this.velocity.x > 0.0f )
            {
                rotateType = DiagonalDirection.RightTop;
            }
            else
            {
                rotateType = DiagonalDirection.LeftTop;
            }
        }
        else
        {
            if( this.velocity.x > 0.0f )
            {
                rotateType = DiagonalDirection.RightBottom;
            }
            else
            {
                rotateType = DiagonalDirection.LeftBottom;
            }
       }

        
        switch( this.rotateType )
        {
        
            case DiagonalDirection.RightTop:
                model.transform.rotation = Quaternion.Euler( 24.0f, 238.0f, 28.0f );
                break;
                
            case DiagonalDirection.RightBottom:
                model.transform.rotation = Quaternion.Euler( 335.0f, 313.0f, 28.0f );
                break;
                
            case DiagonalDirection.LeftBottom:
                model.transform.rotation = Quaternion.Euler( 342.0f, 41.0f, 339.0f );
                break;
                
            case DiagonalDirection.LeftTop:
                model.transform.rotation = Quaternion.Euler( 22, 130.0f, 337.0f );
                break;
    
        }
        

    }
    
    // Use this for initialization
	void Start () 
    {
    }
	
	// Update is called once per frame
	void Update () 
    {
        // 線上を移動
        
        velocity = path.EndPos() - path.StartPos();
        // Direction only; the distance per frame is velocityValue * deltaTime. A segment whose two
        // points coincide gives a zero vector and no movement.
        velocity.Normalize();
        transform.position += velocity * velocityValue * Time.deltaTime;
       
        // 終点に対して予備移動
        if( isRemove == false )
        {
            var diff = transform.position -  path.EndPos();
            // Comparing squared distance to 150 squared avoids a square root; within 150 units of
            // the end point a 0.5 s tween of scale y to 0 starts, named so the reset can stop it.
            if( diff.sqrMagnitude < 150 * 150 )
            {
                isRemove = true;
                iTween.ScaleTo( gameObject, iTween.Hash("name", "Remove", "y", 0.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack ));
            }
        }
        
        // 終点に来た
        if( Vector3.Dot( velocity, (path.EndPos() - transform.position).normalized ) < 0.0f && isValidLoop == true )
        {
            // The dot product turns negative once the object has passed the end point, since the
            // direction to the end then points against the movement. The reset stops the shrink
            // tween, snaps back to StartPos and regrows scale y from 0 to 1 in 0.5 s, so the same
            // segment runs again. With isValidLoop false the object keeps going past the end.
            iTween.StopByName( gameObject, "Remove" );
            
            // 復帰
            transform.position = path.StartPos();
            
            transform.localScale = new Vector3( 1, 0, 1 );
            iTween.ScaleTo( gameObject, iTween.Hash("y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack ));
            
            isRemove = false;
        }

        UpdateRotate();
        
        groundSmoke.gameObject.SetActive( this.velocityValue > 0.0f && isValidParticle );
	}
}
