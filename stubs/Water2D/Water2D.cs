// Stand-in for the Water2D asset's Water2D (plug-in stand-in: surface columns as springs moving the mesh's top vertices).
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class Water2D : MonoBehaviour
{
    private const float Depth = 10f;
    private const float SpringConstant = 40f;
    private const float Damping = 2f;
    private const float Coupling = 400f;

    public float width = 10f;
    public int waterSubdivisions = 50;
    public float objectSizeDampening = 2f;
    public float maxWaterForceApplied = 10f;
    public AudioClip[] splashSounds = new AudioClip[0];

    protected Transform myTransform;
    protected Mesh mesh;
    protected Vector3[] meshVertices;
    protected int firstUpVertex;
    protected WaterColumn[] columns;
    protected ParticleSystem instantiatedAfterPeakwaterSplash;

    void Awake()
    {
        myTransform = transform;
        int n = waterSubdivisions + 1;
        meshVertices = new Vector3[2 * n];
        columns = new WaterColumn[n];
        firstUpVertex = n;
        int[] triangles = new int[6 * waterSubdivisions];
        for (int i = 0; i < n; i++)
        {
            float x = -width / 2 + width * i / waterSubdivisions;
            meshVertices[i] = new Vector3(x, -Depth, 0);
            meshVertices[n + i] = new Vector3(x, 0, 0);
            columns[i] = new WaterColumn();
            if (i < waterSubdivisions)
            {
                int t = 6 * i;
                triangles[t] = i; triangles[t + 1] = n + i; triangles[t + 2] = n + i + 1;
                triangles[t + 3] = i; triangles[t + 4] = n + i + 1; triangles[t + 5] = i + 1;
            }
        }
        mesh = new Mesh();
        mesh.vertices = meshVertices;
        mesh.triangles = triangles;
        GetComponent<MeshFilter>().mesh = mesh;
        var splash = new GameObject("AfterPeakWaterSplash");
        splash.transform.SetParent(myTransform, false);
        instantiatedAfterPeakwaterSplash = splash.AddComponent<ParticleSystem>();
    }

    public void Update()
    {
        float dt = Time.deltaTime;
        float[] accel = new float[columns.Length];
        for (int i = 0; i < columns.Length; i++)
        {
            WaterColumn c = columns[i];
            float left = i > 0 ? columns[i - 1].Height : c.Height;
            float right = i < columns.Length - 1 ? columns[i + 1].Height : c.Height;
            accel[i] = -SpringConstant * (c.Height - c.TargetHeight) - Damping * c.Speed + Coupling * (left + right - 2 * c.Height);
        }
        for (int i = 0; i < columns.Length; i++)
        {
            WaterColumn c = columns[i];
            float oldSpeed = c.Speed;
            c.Speed += accel[i] * dt;
            c.Height += c.Speed * dt;
            meshVertices[firstUpVertex + i].y = c.Height;
            if (c.enableSplash && oldSpeed > 0 && c.Speed <= 0)
            {
                c.enableSplash = false;
                instantiatedAfterPeakwaterSplash.transform.position = myTransform.TransformPoint(meshVertices[firstUpVertex + i]);
                instantiatedAfterPeakwaterSplash.Emit(Random.Range(10, 20));
            }
        }
        mesh.vertices = meshVertices;
    }

    public void ObjectEnteredWater(Vector3 _position, float _speed, float _size)
    {
        ObjectEnteredWater(_position, _speed, _size, true);
    }

    public void ObjectEnteredWater(Vector3 _position, float _speed, Bounds _bounds, bool _emitParticles)
    {
        ObjectEnteredWater(_position, _speed, _bounds.size.x, _emitParticles);
    }

    public void ObjectEnteredWater(Vector3 _position, float _speed, float _size, bool _emitParticles)
    {
        int closest = 0;
        float best = float.MaxValue;
        for (int i = 0; i < columns.Length; i++)
        {
            float d = (myTransform.TransformPoint(meshVertices[firstUpVertex + i]) - _position).sqrMagnitude;
            if (d < best)
            {
                best = d;
                closest = i;
            }
        }
        columns[closest].Speed += _speed;
        columns[closest].enableSplash = _emitParticles;
        int extra = Mathf.Clamp(Mathf.FloorToInt(_size / (width / waterSubdivisions)), 0, columns.Length - 1);
        for (int i = 1; i < extra; i++)
        {
            if (closest + i < columns.Length)
                columns[closest + i].Speed = _speed / (objectSizeDampening * (i + 1));
            if (closest - i >= 0)
                columns[closest - i].Speed = _speed / (objectSizeDampening * (i + 1));
        }
        AudioSource source = GetComponent<AudioSource>();
        if (source != null && splashSounds.Length > 0)
            source.PlayOneShot(splashSounds[Random.Range(0, splashSounds.Length)]);
    }
}
