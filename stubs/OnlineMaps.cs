// Stand-in for the OnlineMaps map renderer: map state, 3D markers held as scene objects, and the location service.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnlineMaps : MonoBehaviour
{
    public static OnlineMaps instance;

    public Action OnChangePosition;
    public Action OnChangeZoom;
    public OnlineMapsRange zoomRange = new OnlineMapsRange(3, 20);

    private Vector2 _position;
    private int _zoom = 17;

    // Map centre as (longitude, latitude).
    public Vector2 position
    {
        get { return _position; }
        set
        {
            _position = value;
            if (OnChangePosition != null)
            {
                OnChangePosition();
            }
        }
    }

    /// <summary>
    /// Zoom has no setter here, so it stays 17 and OnChangeZoom is never raised, unlike OnlineMaps,
    /// whose zoom can be set and raises that event.
    /// </summary>
    public int zoom
    {
        get { return _zoom; }
    }

    protected virtual void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Does nothing, unlike OnlineMaps, which redraws the map.
    /// </summary>
    public void Redraw()
    {
    }
}

public class OnlineMapsRange
{
    public int min;
    public int max;

    public OnlineMapsRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}

public class OnlineMapsControlBase3D : MonoBehaviour
{
    public static OnlineMapsControlBase3D instance;

    public List<OnlineMapsMarker3D> markers3D = new List<OnlineMapsMarker3D>();

    protected virtual void Awake()
    {
        instance = this;
    }

    // Clones the prefab as a child of the control's object and tags it with its marker.
    public OnlineMapsMarker3D AddMarker3D(Vector2 position, GameObject prefab)
    {
        // The clone keeps the prefab's own place and is never moved to the marker's coordinates,
        // unlike OnlineMaps, which puts 3D markers on the map.
        GameObject go = Instantiate(prefab);
        go.transform.SetParent(transform);
        OnlineMapsMarker3D marker = new OnlineMapsMarker3D();
        marker.position = position;
        marker.instance = go;
        go.AddComponent<OnlineMapsMarker3DInstance>().marker = marker;
        go.SetActive(marker.enabled);
        markers3D.Add(marker);
        return marker;
    }

    public void RemoveMarker3D(OnlineMapsMarker3D marker)
    {
        markers3D.Remove(marker);
        if (marker.instance != null)
        {
            Destroy(marker.instance);
        }
    }
}

public class OnlineMapsTileSetControl : OnlineMapsControlBase3D
{
    public new static OnlineMapsTileSetControl instance;

    // Camera (tilt, yaw) in degrees.
    public Vector2 cameraRotation;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }
}

public class OnlineMapsMarkerBase
{
    public string label = "";
    public float scale = 1f;

    // Marker position as (longitude, latitude).
    public Vector2 position;

    private bool _enabled = true;

    public bool enabled
    {
        get { return _enabled; }
        set
        {
            _enabled = value;
            OnlineMapsMarker3D m = this as OnlineMapsMarker3D;
            if (m != null && m.instance != null)
            {
                m.instance.SetActive(value);
            }
        }
    }

    public void GetPosition(out double lng, out double lat)
    {
        lng = position.x;
        lat = position.y;
    }

    // Removes every 3D marker of the control.
    public static void destroy()
    {
        OnlineMapsControlBase3D control = OnlineMapsControlBase3D.instance;
        if (control == null)
        {
            return;
        }
        foreach (OnlineMapsMarker3D m in control.markers3D.ToArray())
        {
            control.RemoveMarker3D(m);
        }
    }
}

public class OnlineMapsMarker3D : OnlineMapsMarkerBase
{
    public float altitude;
    public GameObject instance;

    public Transform transform
    {
        get { return instance != null ? instance.transform : null; }
    }
}

public class OnlineMapsMarker3DInstance : MonoBehaviour
{
    public OnlineMapsMarker3D marker;
}

public class OnlineMapsLocationServiceGenericBase<T> : MonoBehaviour where T : OnlineMapsLocationServiceGenericBase<T>
{
    public static T instance;

    // (longitude, latitude)
    public Action<Vector2> OnLocationChanged;
    // Heading as a fraction of a full turn (0..1).
    public Action<float> OnCompassChanged;

    protected virtual void Awake()
    {
        instance = (T)this;
    }
}

public class OnlineMapsLocationService : OnlineMapsLocationServiceGenericBase<OnlineMapsLocationService>
{
    private bool started;
    private Vector2 lastPosition;
    private float lastHeading;

    private void Update()
    {
        LocationInfo data = Input.location.lastData;
        Vector2 pos = new Vector2(data.longitude, data.latitude);
        float heading = Input.compass.trueHeading;

        if ((!started || pos != lastPosition) && OnLocationChanged != null)
        {
            OnLocationChanged(pos);
        }
        if ((!started || heading != lastHeading) && OnCompassChanged != null)
        {
            OnCompassChanged(heading / 360f);
        }
        started = true;
        lastPosition = pos;
        lastHeading = heading;
    }
}
