/*
 * Builds piecewise paths from streamed points and draws them. Curve.CreateCurve picks a cubic or a
 * straight segment from the size of the point array. Spline keeps a fixed point buffer and, once
 * enough points have arrived, turns each new point into a curve over the latest points, keeping a
 * running total length that ValueAt uses to map t to distance along the path. CreateSmooth and
 * CreateTruncated resample a spline into a new one, and SplineRenderer feeds curve samples into a
 * LineRenderer.
 */
using UnityEngine;

public abstract class Curve
{
    public enum CURVE_TYPES
    {
        /// <summary>
        /// Each value is a spline's order; a curve of that order is built from order + 1 control
        /// points.
        /// </summary>
        LINEAR = 1,
        BEZIER = 3
    }
    
    protected Vector3[] _controlPoints;
    
    public abstract void FitCurve(Vector3[] controlPoints);
    public abstract Vector3 ValueAt(float t);
    public abstract float ApproximateLength(float dt);
    
    public static Curve CreateCurve(Vector3[] controlPoints)
    {
        // Spline passes arrays of order + 2 entries, so this recovers the order: 5 entries give 3
        // and a BezierCurve, while 3 entries give 1, which falls to the default LinearCurve.
        int type = controlPoints.Length - 2;
        Curve c = null;
        
        switch(type)
        {
        case (int) CURVE_TYPES.BEZIER:
            c = new BezierCurve();
            break;
        default:
            c = new LinearCurve();
            break;
        }
        
        c.FitCurve(controlPoints);
        return c;
        }
    }

public class BezierCurve : Curve
{
    private float _lengthDT;
    private float _length = -1f;
    
    public override void FitCurve(Vector3[] controlPoints)
    {
        // Longer arrays are cut to their first four points, so the extra last slot of a
        // Spline-built array is never read.
        if(controlPoints.Length == 4)
        {
            _controlPoints = controlPoints;
        }
        else
        {
            _controlPoints = new Vector3[4];
            
            for(int i = 0; i < 4; i++)
                _controlPoints[i] = controlPoints[i];
        }
    }
    
    public override Vector3 ValueAt(float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
        float tSquared = t*t;
        float tCubed = tSquared*t;
        // The segment is Catmull-Rom style: cubic Hermite from point 1 to point 2 with tangents of
        // half the span between each endpoint's neighbours, so t = 0 gives point 1 and t = 1 gives
        // point 2.
        float s = 0.5f;
        
        Vector3 m0 = s * (_controlPoints[2] - _controlPoints[0]);
        Vector3 m1 = s * (_controlPoints[3] - _controlPoints[1]);
        
        
        float h00 = 2*tCubed - 3*tSquared + 1;
        float h01 = -2*tCubed + 3*tSquared;
        float h10 = tCubed - 2*tSquared + t;
        float h11 = tCubed - tSquared;
        
        return (h00 * _controlPoints[1] + 
                h01 * _controlPoints[2] +
                h10 * m0 +
                h11 * m1);
        
    }
    
    public override float ApproximateLength (float dt)
    {
        // The result is cached per step size; _length starts at -1 so the first call always
        // computes.
        if(dt == _lengthDT && _length >= 0)
            return _length;
        
        _lengthDT = dt;
        _length = 0;
        
        // Sums straight chords between samples dt apart, starting at t = dt and stopping before t
        // reaches 1.
        for(float t = dt; t < 1f; t+=dt)
            _length += Vector3.Distance(ValueAt(t), ValueAt(t-dt));
        
        return _length;
    }
}

public class LinearCurve : Curve
{
    private Vector3 _direction;
    private float _length = -1;
    
    public override void FitCurve(Vector3[] controlPoints)
    {
        if(controlPoints.Length == 2)
        {
            _controlPoints = controlPoints;
        }
        else
        {
            _controlPoints = new Vector3[2];
            
            for(int i = 0; i < 2; i++)
                _controlPoints[i] = controlPoints[i];
        }
        
        // _direction spans the whole segment, so ValueAt(t) is the start plus t times it: t = 0.5
        // gives the midpoint.
        _direction = _controlPoints[1] - _controlPoints[0];
    }
    
    public override Vector3 ValueAt(float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
            
        return new Vector3(_direction.x * t + _controlPoints[0].x,
                           _direction.y * t + _controlPoints[0].y,
                           _direction.z * t + _controlPoints[0].z);
    }
    
    public override float ApproximateLength (float dt)
    {
        // The exact distance is computed once and reused; dt is ignored since the segment is
        // straight.
        if(_length == -1f)
            _length = Vector3.Distance(_controlPoints[0], _controlPoints[1]);
        
        return _length;
    }
}

public class Spline
{
    /// <summary>
    /// Caps stored curves; the point buffer holds four times this many points.
    /// </summary>
    public const int MAX_CURVES = 1024;
    /// <summary>
    /// Every curve length is asked for with this same step, so cached Bezier lengths stay valid.
    /// </summary>
    public const float DT = .01f;
    
    private Curve.CURVE_TYPES _curveType = Curve.CURVE_TYPES.BEZIER;
    
    private float _length;
    
    private Vector3[] _controlPoints;
    private int _curControlPoint;
    private Curve[] _curves;
    private int _curCurve;
    private int _cpsSinceCurve;
    
    public Spline()
    {
        Reset();
    }
    
    public static Spline CreateSmooth(Spline rough)
    {
        // Splines shorter than one unit are returned as they are, not copied.
        if(rough.length < 1) 
            return rough;
        
        Spline dest = new Spline();
        dest.curveType = Curve.CURVE_TYPES.BEZIER;
        
        // About three samples per unit of length: a spline of length 10 gives dt = 1/30 and
        // roughly 31 samples.
        float dt = 1f / (3f * rough.length);
        
        // Each end is entered twice more besides the loop's own sample, so the cubic segments,
        // which span only their middle two points, reach the true endpoints.
        dest.AddControlPoint(rough.ValueAt(0));
        dest.AddControlPoint(rough.ValueAt(0));
        
        for(float t = 0f; t <= 1f; t += dt)
            dest.AddControlPoint(rough.ValueAt(t));
        
        dest.AddControlPoint(rough.ValueAt(1));
        dest.AddControlPoint(rough.ValueAt(1));
        
        // The type is restored only after building, so it affects only points added to the result
        // later.
        dest.curveType = rough.curveType;
        return dest;
    }
    
    public static Spline CreateTruncated(Spline tooLong, float targetLength)
    {
        // Null, empty or already short enough splines come back unchanged, not copied.
        if(tooLong == null || tooLong.length == 0 || tooLong.length < targetLength)
            return tooLong;
        
        if(targetLength == 0)
            return new Spline();
        
        Spline dest = new Spline();
        dest.curveType = tooLong.curveType;
        
        float dt = 1f / (3f * tooLong.length);
        
        // How far we stop drawing, compared to the initial length of the Spline
        float percent = targetLength / tooLong.length;
            
        // Pads the start with (order + 1) / 2 copies, two for Bezier and one for linear, so the
        // first curve reaches the start.
        for(int i = 0; i < ((tooLong.order+1) / 2); i++)
            dest.AddControlPoint(tooLong.ValueAt(0));
        
        // With length 20 and target 5, percent is 0.25, so only the first quarter by distance is
        // resampled.
        for(float t = 0f; t <= percent; t += dt)
            dest.AddControlPoint(tooLong.ValueAt(t));
        // The same padding at the cut point lets the last curve end there.
        for(int i = 0; i < ((tooLong.order+1) / 2) ; i++)
            dest.AddControlPoint(tooLong.ValueAt(percent));
        
        return dest;
    }
    
    public int order
    {
        get
        {
            return (int) _curveType;
        }
    }
    
    public Curve.CURVE_TYPES curveType
    {
        get
        {
            return _curveType;
        }
        set
        {
            _curveType = value;
        }
    }
    
    public float length
    {
        get
        {
            return _length;
        }
    }
    
    public int curveCount
    {
        get
        {
            return _curCurve;
        }
    }
    
    public Curve GetCurve(int index)
    {
        return _curves[index];
    }
    
    public void AddControlPoint(Vector3 cp)
    {
        // When the buffer is full the write index falls back to the second-to-last slot, so later
        // points keep overwriting the final two entries.
        if(_controlPoints.Length <= _curControlPoint)
            _curControlPoint = _controlPoints.Length - 2;
        
        _controlPoints[_curControlPoint++] = cp;
        ++_cpsSinceCurve;
        
        // Until order + 1 points exist no curve is made; after that each new point closes a curve
        // over the latest order + 1 points, so neighbouring curves share all but one point.
        if(_cpsSinceCurve < order + 1 || _curControlPoint < order + 1)
            return;
        
        // One slot longer than the points copied, so CreateCurve can read the order back from the
        // length.
        Vector3[] cps = new Vector3[order + 2];
        
        for(int i = 0; i < order + 1; i++)
            cps[i] = _controlPoints[_curControlPoint - (order + 1) + i];
        
        AddCurve(cps);
        // The total is rebuilt from every curve each time; Bezier lengths come from their cache.
        RecalculateLength();
    }
    
    public Vector3 ValueAt(float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
        
        float tInCurr = 0f;
        float totalUpToCurr = 0f;
        float totalUpToEnd = length;
        float curDist = totalUpToEnd * t; // distance from beginning where the desired point is
        
        // Walks curves until the running total reaches the target distance, then uses the fraction
        // of that curve's length as its local t: with curves of length 4 and 6 and t = 0.5 the
        // target is 5, so the second curve is sampled at 1/6.
        for(int i = 0; i < _curCurve; i++)
        {
            float currLength = _curves[i].ApproximateLength(DT);
            
            if(totalUpToCurr + currLength >= curDist)
            {
                float totalUpToTInCurr = curDist - totalUpToCurr;
                
                // this is a float ratio
                float percentCurve = (currLength != 0) ? totalUpToTInCurr / currLength : 0;
                
                tInCurr = percentCurve;
                return _curves[i].ValueAt(tInCurr);
            }
            
            totalUpToCurr += currLength;
        }
        
        // If the target lies past every summed curve, the last curve's end is used; an empty
        // spline gives the zero vector.
        if(_curCurve > 0)
            return _curves[_curCurve-1].ValueAt(1);
        
        return new Vector3();
    }
    
    public Vector3 TangentAt(float t)
    {
        // Central difference over two DT steps; since ValueAt clamps t, it is one-sided at the
        // ends.
        return (ValueAt(t + DT) - ValueAt(t - DT)).normalized;
    }
    
    public void Reset()
    {
        // Fresh arrays drop all earlier points and curves.
        _controlPoints = new Vector3[MAX_CURVES * 4];
        _curves = new Curve[MAX_CURVES];
        _curControlPoint = 0;
        _curCurve = 0;
        _length = 0;
    }
    
    private void AddCurve(Vector3[] cps)
    {
        // Past MAX_CURVES new curves are dropped while points still enter the buffer.
        if(_curCurve >= MAX_CURVES)
            return;
        
        _curves[_curCurve++] = Curve.CreateCurve(cps);
    }
    
    private void RecalculateLength()
    {
        float newLength = 0f;
        
        for(int i = 0; i < _curCurve; i++)
            newLength += _curves[i].ApproximateLength(DT);
        
        _length = newLength;
    }
}

public class SplineRenderer : MonoBehaviour
{
    public float dt = .01f;
    public float lineWidth = 1f;
    
    private LineRenderer _lineRenderer;
    private Spline _curSpline;
    private int _curCurveCount = 0;
    
    public void DrawSpline(Spline s)
    {
        // Drawing the same spline again appends only curves added since the last draw; a different
        // spline is rendered from its first curve.
        if(s == _curSpline)
        {
            UpdateSpline();
        }
        else
        {
            _curCurveCount = 0;
            RenderSpline(s);
        }
        
        _curSpline = s;
        _curCurveCount = s.curveCount;
        _lineRenderer.SetWidth(lineWidth, lineWidth);
    }
    
    public void Reset()
    {
        // Clearing the spline makes the next DrawSpline rebuild from scratch, even for the same
        // spline.
        _curSpline = null;
        _lineRenderer.SetVertexCount(0);
    }
    
    private void AppendCurve(Curve c)
    {
        // Curve k's samples start at vertex k / dt, so with dt 0.01 curve 2 begins at 200.
        int start = Mathf.FloorToInt(_curCurveCount / dt);
        int end = Mathf.CeilToInt((_curCurveCount + 1) / dt);
        
        // Room for the whole curve is reserved first; the count is then cut back to just past the
        // last written vertex.
        _lineRenderer.SetVertexCount(end + 1);
        
        int i = start;
        
        for(float t = 0f; t <= 1f; t += dt)
            _lineRenderer.SetPosition(i++, c.ValueAt(t));
        
        _lineRenderer.SetVertexCount(i);
        
        _curCurveCount++;
    }
    
    private void UpdateSpline()
    {
        int nNew = _curSpline.curveCount;
        
        for(int i = _curCurveCount; i < nNew; i++)
            AppendCurve(_curSpline.GetCurve(i));
    }
    
    private void RenderSpline(Spline s)
    {
        int n = s.curveCount;
        
        for(int i = 0; i < n; i++)
        {
            AppendCurve(s.GetCurve(i));
        }
    }
    
    void Awake()
    {
        _lineRenderer = GetComponent(typeof(LineRenderer)) as LineRenderer;
        
        // Reuses a LineRenderer already on this object and adds one only when none exists.
        if(_lineRenderer == null)
        {
            _lineRenderer = gameObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
            _lineRenderer.SetVertexCount(0);
        }
    }
}
