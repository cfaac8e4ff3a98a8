/*
 * Renders and simulates a 2D body of water as a strip mesh whose surface nodes act as damped
 * springs that pass motion to their neighbours, and pushes floating rigidbodies up with buoyancy.
 * CreateWater fills the hidden node arrays, the mesh, the triggers and the per-edge child
 * triggers. Init, run from Start, only re-derives runtime values from those arrays, so CreateWater
 * must have filled them first. Each FixedUpdate picks a node window near the main camera, adds
 * idle-wave forces, integrates the springs, then uploads the vertices. WaterDetector children call
 * Splash to kick the nearest node, while Water's own triggers keep the floating-object lists that
 * WaterFloatingPhysics reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class Water : MonoBehaviour
{

    [Tooltip("类型")]
    public Type _Type = Type.Interaction;
    public enum Type
    {
        Animation,
        Interaction
    }
    /// <summary>
    /// Serialized node data produced by CreateWater, where index i is one node, ordered left to
    /// right in local space. _Tops holds each node's rest height, _Bottoms its floor and _NodeYs
    /// its current height.
    /// </summary>
    [HideInInspector]
    public float[] _NodeXs;
    [HideInInspector]
    public float[] _NodeYs;
    /// <summary>
    /// Two mesh vertices per node: the even index is the floor point and the odd index is the
    /// surface point.
    /// </summary>
    [HideInInspector]
    public Vector3[] _Vertices;
    [HideInInspector]
    public float[] _Velocities;
    [HideInInspector]
    public float[] _Accelerations;
    [HideInInspector]
    public float[] _Tops;
    [HideInInspector]
    public float[] _Bottoms;
    /// <summary>
    /// Filled only for TopEllipse, where it becomes the polygon trigger's outline.
    /// </summary>
    [HideInInspector]
    public Vector2[] _ColliderPoints;
    [Tooltip("水体形状")]
    public Shape _Shape;
    public enum Shape
    {
        Rectangle,
        BottomEllipse,
        RightHalfBottomEllipse,
        LeftHalfBottomEllipse,
        TopEllipse
    }
    public Material waterMaterial;
    [Tooltip("水体颜色")]
    public Color surfaceColor = new Color(1, 1, 1, 0.5f);
    public Color deepColor = new Color(0, 0.5f, 0.5f, 1);
    [Tooltip("边框大小")]
    public Vector2 _Size;	//边框大小
    [Tooltip("最大活动结点数")]
    public int _MaxActiveNodes = 200;
    [Tooltip("分段数")]
    public int _EdgeCount;
    [Tooltip("张力系数")]
    public float _Tension = 0.02f;
    [Tooltip("阻尼系数")]
    public float _Damping = 0.04f;
    [Tooltip("传播系数")]
    public float _Spread = 0.05f;
    [Tooltip("待机波数")]
    public int _IdleWaveNum;
    [Tooltip("待机波度")]
    public float _IdleWaveForce;
    [Tooltip("待机波速")]
    public float _IdleWavesSpeed;
    [Tooltip("浪花粒子")]
    public GameObject _Splash;
    [Tooltip("浪花粒子比率")]
    public float _SplashRate = 0.1f;
    [Tooltip("水体颜色")]
    public Color _SplashColor;
    [Tooltip("浪花声音")]
    public AudioClip[] _SplashAudios;
    [Tooltip("落水声音")]
    public AudioClip[] _IntoWaterAudios;
    [Tooltip("速度缩放系数，参考值1")]
    public Vector2 _VelocityScale = Vector2.one;
    [Tooltip("最大承受速度，参考值30")]
    public Vector2 _MaxVelocity = Vector2.one * 30;
    [Tooltip("是否使用物理效果")]
    public bool _UseFloatingPhysics = true;
    [Tooltip("阻力系数")]
    public float _Drag = 0.4f;
    [Tooltip("角阻力系数")]
    public float _AngularDrag = 0.1f;
    /// <summary>
    /// Parallel lists: entry i of each belongs to the same floating object, so they are added and
    /// removed together.
    /// </summary>
    List<Rigidbody2D> m_Rigidbodies = new List<Rigidbody2D>();
    List<FloatingObject> m_FloatingObjects = new List<FloatingObject>();
    private float m_Gravity;
    private Transform m_Transform;
    GameObject[] m_Colliders = null;
    private Mesh m_Mesh;
    private int m_NodeCount;
    /// <summary>
    /// Active node window, with From inclusive and To exclusive; WaveLaw and UpdateWater touch only
    /// nodes inside it.
    /// </summary>
    private int m_NodeFrom;
    private int m_NodeTo;
    /// <summary>
    /// Camera x range in local space outside which no node is simulated. It is the node span
    /// widened by half the active window on each side.
    /// </summary>
    private float m_MinX;
    private float m_MaxX;
    private float m_EdgeUnit;
	private float m_LastWaterAudioTime;
    /// <summary>
    /// Starts at -1 so the first idle-wave column always differs from it and applies its force.
    /// </summary>
    private int m_LastIdleWaveColumn = -1;
    private float m_IdleWaveCounter = 0;
    /// <summary>
    /// Extra per-node force added in WaveLaw. IdleWave rebuilds it on each call, so it is non-zero
    /// only in steps where the wave column moves.
    /// </summary>
    private float[] m_IdleForces;
    private Transform m_CameraTra;

    void Start()
    {
        Init();
    }
    /// <summary>
    /// Rebuilds runtime values from the serialized node arrays. It needs at least two entries in
    /// _NodeXs and a main camera, since accessing transform on a null Camera.main throws.
    /// </summary>
    void Init()
    {
        m_Gravity = Mathf.Abs(Physics2D.gravity.y);
        m_Transform = transform;
        // For example, 10 edges give 11 nodes.
        m_NodeCount = _EdgeCount + 1;
        m_IdleForces = new float[m_NodeCount];
        m_Mesh = GetComponent<MeshFilter>().sharedMesh;
        m_CameraTra = Camera.main.transform;
        m_EdgeUnit = _NodeXs[1] - _NodeXs[0];
        // Example: first node at -5, spacing 0.5 and 200 active nodes give m_MinX = -5 -
        // 0.5*200*0.5 = -55.
        m_MinX = _NodeXs[0] - m_EdgeUnit * _MaxActiveNodes * 0.5f;
        m_MaxX = _NodeXs[m_NodeCount - 1] + m_EdgeUnit * _MaxActiveNodes * 0.5f;
    }
    /// <summary>
    /// Builds everything from _Size, _EdgeCount and _Shape, replacing earlier child triggers and
    /// assigning a new mesh.
    /// </summary>
    public void CreateWater()
    {
        m_NodeCount = _EdgeCount + 1;
        m_IdleForces = new float[m_NodeCount];
        m_CameraTra = Camera.main.transform;
        DestroyColiders();
        // The body is centred on the object: a 10 by 4 size spans x from -5 to 5, with its top at
        // 2 and its bottom at -2.
        float pointStartX = -_Size.x * 0.5f;
        float waterWidth = _Size.x;
        float pointStartY = _Size.y * 0.5f;
        float waterBottom = -_Size.y * 0.5f;
        //水表面结点坐标
        _NodeXs = new float[m_NodeCount];
        _NodeYs = new float[m_NodeCount];
        _Velocities = new float[m_NodeCount];
        _Accelerations = new float[m_NodeCount];
        _Tops = new float[m_NodeCount];
        _Bottoms = new float[m_NodeCount];
        m_Colliders = new GameObject[_EdgeCount];
        for (int i = 0; i < m_NodeCount; i++)
        {
            // Evenly spaced nodes: with width 10 and 10 edges, x runs -5, -4, ... 5.
            _NodeXs[i] = pointStartX + waterWidth * i / _EdgeCount;
            _Accelerations[i] = 0;
            _Velocities[i] = 0;
        }
        // Same derivation as in Init, so any change must be made in both places.
        m_EdgeUnit = _NodeXs[1] - _NodeXs[0];
        m_MinX = _NodeXs[0] - m_EdgeUnit * _MaxActiveNodes * 0.5f;
        m_MaxX = _NodeXs[m_NodeCount - 1] + m_EdgeUnit * _MaxActiveNodes * 0.5f;
        m_NodeFrom = 0;
        m_NodeTo = m_NodeCount;
        // Each node gives a floor vertex and a surface vertex, and each edge between nodes is two
        // triangles, which take six indices.
        _Vertices = new Vector3[m_NodeCount * 2];
        float uvUnit = 1f / _EdgeCount;// UV宽度
        Vector2[] uvs = new Vector2[m_NodeCount * 2];
        int[] triangles = new int[_EdgeCount * 2 * 3];
        //创建BoxCollider2D
        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
        if (!boxCollider) { boxCollider = gameObject.AddComponent<BoxCollider2D>(); }
        boxCollider.isTrigger = true;
        //创建PolygonCollider2D
        PolygonCollider2D polygonCollider = GetComponent<PolygonCollider2D>();
        if (!polygonCollider) { polygonCollider = gameObject.AddComponent<PolygonCollider2D>(); }
        polygonCollider.isTrigger = true;
        // Every shape sets the rest surface _Tops and the floor _Bottoms. Only TopEllipse has a
        // curved surface; the other curved shapes curve the floor.
        switch (_Shape)
        {
            case Shape.Rectangle:
                for (int i = 0; i < m_NodeCount; i++)
                {
                    _Bottoms[i] = waterBottom;
                    _Tops[i] = pointStartY;
                    _NodeYs[i] = _Tops[i];
                }
                boxCollider.size = _Size;
                boxCollider.offset = Vector2.zero;
                break;
            case Shape.BottomEllipse:
                // Lower half of an ellipse with semi-axes of half the width and the full height,
                // hanging from the top. With size 10 by 4, node x=0 gets bottom 2-4=-2, and the
                // end nodes at x=±5 get 2, level with the surface.
                float a1 = waterWidth / 2;
                float b1 = _Size.y;
                for (int i = 0; i < m_NodeCount; i++)
                {
                    float xValue = waterWidth * i / _EdgeCount - 0.5f * waterWidth;
                    float funoValue = -Mathf.Sqrt(Mathf.Pow(b1, 2) - Mathf.Pow(xValue * b1 / a1, 2));
                    float yValue = pointStartY + funoValue;
                    _Bottoms[i] = yValue;
                    _Tops[i] = pointStartY;
                    _NodeYs[i] = _Tops[i];
                }
                boxCollider.size = _Size;
                boxCollider.offset = Vector2.zero;
                break;
            case Shape.RightHalfBottomEllipse:
                // Quarter ellipse with x running from 0 to the full width: deepest at the left
                // end, with the bottom at the top minus the height, rising to the surface at the
                // right end.
                float a2 = waterWidth;
                float b2 = _Size.y;
                for (int i = 0; i < m_NodeCount; i++)
                {
                    float xValue = waterWidth * i / _EdgeCount;
                    float funoValue = -Mathf.Sqrt(Mathf.Pow(b2, 2) - Mathf.Pow(xValue * b2 / a2, 2));
                    float yValue = pointStartY + funoValue;
                    _Bottoms[i] = yValue;
                    _Tops[i] = pointStartY;
                    _NodeYs[i] = _Tops[i];
                }
                boxCollider.size = _Size;
                boxCollider.offset = Vector2.zero;
                break;
            case Shape.LeftHalfBottomEllipse:
                // Mirror of the right half: x runs from minus the width to 0, so the deepest point
                // is at the right end.
                float a3 = waterWidth;
                float b3 = _Size.y;
                for (int i = 0; i < m_NodeCount; i++)
                {
                    float xValue = waterWidth * i / _EdgeCount - waterWidth;
                    float funoValue = -Mathf.Sqrt(Mathf.Pow(b3, 2) - Mathf.Pow(xValue * b3 / a3, 2));
                    float yValue = pointStartY + funoValue;
                    _Bottoms[i] = yValue;
                    _Tops[i] = pointStartY;
                    _NodeYs[i] = _Tops[i];
                }
                boxCollider.size = _Size;
                boxCollider.offset = Vector2.zero;
                break;
            case Shape.TopEllipse:
                // Flat floor with an elliptic dome as the surface: size 10 by 4 gives a top of
                // -2+4=2 at the centre and -2 at both ends. In this case the box trigger keeps its
                // previous size, and the polygon built from the surface points is set instead.
                float a4 = waterWidth / 2;
                float b4 = _Size.y;
                for (int i = 0; i < m_NodeCount; i++)
                {
                    float xValue = waterWidth * i / _EdgeCount - 0.5f * waterWidth;
                    float funoValue = Mathf.Sqrt(Mathf.Pow(b4, 2) - Mathf.Pow(xValue * b4 / a4, 2));
                    _Bottoms[i] = waterBottom;
                    float yValue = _Bottoms[i] + funoValue;
                    _Tops[i] = yValue;
                    _NodeYs[i] = _Tops[i];
                }
                _ColliderPoints = new Vector2[m_NodeCount];
                for (int i = 0; i < m_NodeCount; i++)
                {
                    _ColliderPoints[i] = new Vector2(_NodeXs[i], _NodeYs[i]);
                }
                polygonCollider.points = _ColliderPoints;
                break;
        }

        for (int i = 0; i < m_NodeCount; i++)
        {
            _Vertices[i * 2] = new Vector3(_NodeXs[i], _Bottoms[i]);
            _Vertices[i * 2 + 1] = new Vector3(_NodeXs[i], _NodeYs[i]);
            uvs[i * 2] = new Vector2(uvUnit * i, 0);//左下角uv
            uvs[i * 2 + 1] = new Vector2(uvUnit * i, 1);//左上角uv
        }
        for (int i = 0; i < _EdgeCount; i++)
        {
            // Edge i joins bottom-left 2i, top-left 2i+1, top-right 2i+3 and bottom-right 2i+2 as
            // triangles (2i,2i+1,2i+3) and (2i+3,2i+2,2i).
            triangles[i * 6] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 1;
            triangles[i * 6 + 2] = i * 2 + 3;
            triangles[i * 6 + 3] = i * 2 + 3;
            triangles[i * 6 + 4] = i * 2 + 2;
            triangles[i * 6 + 5] = i * 2;
            //创建Collider
            m_Colliders[i] = new GameObject();
            m_Colliders[i].name = "Trigger";
            m_Colliders[i].AddComponent<BoxCollider2D>();
            m_Colliders[i].transform.parent = transform;
            m_Colliders[i].transform.localPosition = new Vector3(pointStartX + waterWidth * (i + 0.5f) / _EdgeCount, _Tops[i] - 0.5f, 0);
            m_Colliders[i].transform.localScale = new Vector3(waterWidth / _EdgeCount, 1f, 1f);
            m_Colliders[i].GetComponent<BoxCollider2D>().isTrigger = true;
            m_Colliders[i].AddComponent<WaterDetector>();
        }
        Color[] colors = new Color[_Vertices.Length];
        for (int i = 0; i < _Vertices.Length; i++)
        {
            // A vertex's local height picks its tint. Color.Lerp clamps, so y at or below 0 gives
            // deepColor and y at or above 1 gives surfaceColor.
            colors[i] = Color.Lerp(deepColor, surfaceColor, _Vertices[i].y);
        }
        Mesh mesh = new Mesh();
        mesh.name = "WaterMesh";
        mesh.vertices = _Vertices;
        mesh.triangles = triangles;
        mesh.uv = uvs;
        mesh.colors = colors;
        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshRenderer>().sharedMaterial = waterMaterial;
        m_Mesh = mesh;

        // Idle waves need at least ten nodes per wave, the same test IdleWave makes; for example,
        // 101 nodes allow up to 10 waves. Returning here also skips the Animation cleanup below.
        if (_IdleWaveNum * 10 > m_NodeCount)
        {
            return;
        }
        // Sixty steps over the full node range set above pre-shape the surface, so the mesh starts
        // out with waves.
        for (int i = 0; i < 60; i++)
        {
            IdleWave();
            WaveLaw();
            UpdateWater();
        }
        // Animation water keeps the pre-shaped mesh but has no per-edge triggers, so nothing
        // splashes.
        if (_Type == Type.Animation)
        {
            DestroyColiders();
        }
    }

    /// <summary>
    /// The index advances only past children that are kept, because DestroyImmediate removes a
    /// child at once and shifts the next one into the same index.
    /// </summary>
    void DestroyColiders()
    {
        int index = 0;
        while (transform.childCount > index)
        {
            Transform childTra = transform.GetChild(index);
            if (childTra.name == "Trigger")
            {
                DestroyImmediate(childTra.gameObject);
            }
            else
            {
                index++;
            }
        }
    }
    void FixedUpdate()
    {
        // Order matters: the window is chosen first, idle forces are set before WaveLaw reads
        // them, and vertices are uploaded after integration.
        UpdateRange();
        IdleWave();
        WaveLaw();
        UpdateWater();
        if (_UseFloatingPhysics && _Type == Type.Interaction)
        {
            WaterFloatingPhysics();
        }
    }
    /// <summary>
    /// 更新活动范围
    /// </summary>
    private void UpdateRange()
    {
        // Without a camera transform, every node is simulated.
        if (!m_CameraTra)
        {
            m_NodeFrom = 0;
            m_NodeTo = m_NodeCount;
            return;
        }
        Vector3 cameraLocalPos = m_Transform.InverseTransformPoint(m_CameraTra.position);
        float cameraPosX = cameraLocalPos.x;
        // When the camera is too far away, the window is empty and the surface freezes.
        if (cameraPosX < m_MinX || cameraPosX > m_MaxX)
        {
            m_NodeFrom = 0;
            m_NodeTo = 0;
            return;
        }
        // A body with fewer nodes than the window is simulated whole.
        if (m_NodeCount < _MaxActiveNodes)
        {
            m_NodeFrom = 0;
            m_NodeTo = m_NodeCount;
            return;
        }
        // Converts a window of _MaxActiveNodes nodes centred on the camera into indices. With the
        // first node at -50, spacing 0.5, 200 active nodes and the camera at 0, this gives 0/0.5=0
        // to 100/0.5=200, clamped to [0, m_NodeCount].
        float localStartX = cameraPosX - m_EdgeUnit * _MaxActiveNodes * 0.5f - _NodeXs[0];
        float localEndX = cameraPosX + m_EdgeUnit * _MaxActiveNodes * 0.5f - _NodeXs[0];
        m_NodeFrom = Mathf.Clamp(Mathf.RoundToInt(localStartX / m_EdgeUnit), 0, m_NodeCount);
        m_NodeTo = Mathf.Clamp(Mathf.RoundToInt(localEndX / m_EdgeUnit), 0, m_NodeCount);
    }

    /// <summary>
    /// 更新水面结点
    /// </summary>
    private void UpdateWater()
    {
        // Nodes outside the window keep their previous vertices.
        for (int i = m_NodeFrom; i < m_NodeTo; i++)
        {
            _Vertices[i * 2] = new Vector3(_NodeXs[i], _Bottoms[i]);
            _Vertices[i * 2 + 1] = new Vector3(_NodeXs[i], _NodeYs[i]);
        }
        m_Mesh.vertices = _Vertices;
        // Runs after the upload, so its flattening only shows in the next step's mesh.
        BufferEdge();
    }
    /// <summary>
    /// 边缘缓冲
    /// </summary>
    private void BufferEdge()
    {
        // Damps the six nodes at each end by scaling their displacement by i/6: the end node is
        // pinned with factor 0, and the fourth node in keeps half its displacement.
        int bufferNum = 6;
        for (int i = 0; i < bufferNum; i++)
        {
            _NodeYs[i] = (_NodeYs[i] - _Tops[i]) * (i / (float)bufferNum) + _Tops[i];
            int lastIndex = m_NodeCount - i - 1;
            _NodeYs[lastIndex] = (_NodeYs[lastIndex] - _Tops[i]) * (i / (float)bufferNum) + _Tops[i];
        }
    }
    /// <summary>
    /// 水面变化微分规律计算
    /// </summary>
    private void WaveLaw()
    {
        //为所有节点施加力并更新节点的运动
        for (int i = m_NodeFrom; i < m_NodeTo; i++)
        {
            // A damped spring per node, in per-step units without deltaTime. Tension pulls toward
            // the rest height, damping opposes velocity, and the idle force is added; the negated
            // sum becomes the acceleration. Height advances with the old velocity before the
            // velocity is updated.
            float force = _Tension * (_NodeYs[i] - _Tops[i]) + _Velocities[i] * _Damping;
            force += m_IdleForces[i];
            _Accelerations[i] = -force;
            _NodeYs[i] += _Velocities[i];
            _Velocities[i] += _Accelerations[i];
        }
        //处理相邻的节点之间的拍打
        float[] leftDeltas = new float[m_NodeCount];
        float[] rightDeltas = new float[m_NodeCount];
        for (int j = 0; j < 8; j++)// 优化的执行次数
        {
            for (int i = m_NodeFrom; i < m_NodeTo; i++)
            {
                if (i > 0)
                {
                    leftDeltas[i] = _Spread * (_NodeYs[i] - _NodeYs[i - 1]);
                    if (i == m_NodeFrom)
                    {
                        _Velocities[i - 1] = 0;
                    }
                    else
                    {
                        _Velocities[i - 1] += leftDeltas[i];
                    }
                }
                if (i < m_NodeCount - 1)
                {
                    rightDeltas[i] = _Spread * (_NodeYs[i] - _NodeYs[i + 1]);
                    if (i == m_NodeTo - 1)
                    {
                        _Velocities[i + 1] = 0;
                    }
                    else
                    {
                        _Velocities[i + 1] += rightDeltas[i];
                    }
                }
            }
            for (int i = m_NodeFrom; i < m_NodeTo; i++)
            {
                if (i > 0)
                {
                    _NodeYs[i - 1] += leftDeltas[i];
                }
                if (i < m_NodeCount - 1)
                {
                    _NodeYs[i + 1] += rightDeltas[i];
                }
            }
        }
    }
    /// <summary>
    /// 待机波浪
    /// </summary>
    void IdleWave()
    {
        // Same ten-nodes-per-wave limit as in CreateWater.
        if (_IdleWaveNum * 10 > m_NodeCount)
        {
            return;
        }
        if (_IdleWaveForce > 0 && _IdleWaveNum > 0)
        {
            // Wave sources are unit nodes apart. For example, 101 nodes and 5 waves give unit 20,
            // with sources at the counter and at +20, +40, +60 and +80; the highest index,
            // 19+80=99, stays below m_NodeCount.
            int unit = m_NodeCount / _IdleWaveNum;
            m_IdleForces = new float[m_NodeCount];
            // The counter walks toward unit-1 at _IdleWavesSpeed columns per second. At speed 10
            // with a 0.02 s step it moves 0.2, so a new column fires every fifth step. Subtracting
            // the force raises WaveLaw's acceleration by _IdleWaveForce, which lifts those nodes.
            m_IdleWaveCounter = Mathf.MoveTowards(m_IdleWaveCounter, unit - 1, Time.fixedDeltaTime * _IdleWavesSpeed);
            if ((int)m_IdleWaveCounter != m_LastIdleWaveColumn)
            {
                for (int i = 0; i < _IdleWaveNum; i++)
                {
                    int index = (int)m_IdleWaveCounter + i * unit;
                    m_IdleForces[index] -= _IdleWaveForce;
                }
                m_LastIdleWaveColumn = (int)m_IdleWaveCounter;
            }
            // Reaching the last column sends the sweep back to the start.
            if (m_IdleWaveCounter == unit - 1)
            {
                m_IdleWaveCounter = 0;
            }
        }
    }


    /// <summary>
    /// Uses a flat waterline at the world y of the local point _Size/2, the top of the bounding
    /// box, rather than the wave heights. For object i, m_Pos.y minus half of _Size.y is taken as
    /// its lower edge. The depth below the waterline, less _SinikDepth and any sway, divided by
    /// _Size.y, is the submerged fraction.
    /// </summary>
    void WaterFloatingPhysics()
    {
        //标量，水体高度
        float surface;
        //矢量，岸上点
        Vector3 centerPos = m_Transform.TransformPoint(_Size / 2);
        //获取岸上y轴的位置
        surface = centerPos.y;
        //浮力处理
        for (int i = 0; i < m_Rigidbodies.Count; i++)
        {
            //物体浸入水中的实际深度
            float singkDepth;
            //摇摆处理
            if (m_FloatingObjects[i].useSway)
            {
                // Sway oscillates between 0 and _SwayRange at _SwaySpeed cycles per second and
                // reduces the depth.
                float sway = m_FloatingObjects[i]._SwayRange * 0.5f * (Mathf.Sin(2 * Mathf.PI * m_FloatingObjects[i]._SwaySpeed * Time.fixedTime) + 1);
                singkDepth = (surface - (m_FloatingObjects[i].m_Pos.y - m_FloatingObjects[i]._Size.y * 0.5f) - m_FloatingObjects[i]._SinikDepth) - sway;
            }
            else
            {
                singkDepth = (surface - (m_FloatingObjects[i].m_Pos.y - m_FloatingObjects[i]._Size.y * 0.5f) - m_FloatingObjects[i]._SinikDepth);
            }
            //浸入比例
            float submergedFraction = Mathf.Clamp01(singkDepth / m_FloatingObjects[i]._Size.y);
            //计算浮力
            Vector3 buoyancy = Vector3.up * submergedFraction * m_Rigidbodies[i].mass * m_Rigidbodies[i].gravityScale * m_Gravity / m_FloatingObjects[i]._Density;
            // The buoyancy above is the submerged fraction of the body's weight divided by
            // _Density. Fully submerged at density 1 it cancels gravity, and at 0.5 it lifts with
            // twice the weight. Drag opposes velocity in proportion to mass.
            Vector3 drag = -m_Rigidbodies[i].velocity * _Drag * m_Rigidbodies[i].mass;
            //施加组合力
            m_Rigidbodies[i].AddForce(buoyancy + drag);
            Debug.DrawRay(m_FloatingObjects[i].m_Pos, drag, Color.red);
            Debug.DrawRay(m_FloatingObjects[i].m_Pos, buoyancy, Color.yellow);
            //自平衡角度处理
            if (m_FloatingObjects[i]._FixRotation)
            {
                // Rights the object: eulerAngles.z in 0..360 is shifted to -180..180, so 350
                // becomes -10 and gets a torque of +10 times mass back toward 0.
                float currentAngle = m_Rigidbodies[i].transform.eulerAngles.z;
                if (currentAngle > 180)
                {
                    currentAngle -= 360;
                }
                m_Rigidbodies[i].AddTorque(-currentAngle * m_Rigidbodies[i].mass);
            }
            //角阻力
            float angularDeltaV = -m_Rigidbodies[i].angularVelocity * _AngularDrag;
            m_Rigidbodies[i].AddTorque(angularDeltaV, ForceMode2D.Force);
        }
    }
    /// <summary>
    /// Fires for the box and polygon triggers on this object. The Contains check keeps one entry
    /// per FloatingObject, so the entry sound plays once. Volume is speed times 0.05, so 10 units
    /// per second gives 0.5, and the temporary audio object is destroyed when its clip ends.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _collider)
    {
        FloatingObject floatingObject = _collider.GetComponent<FloatingObject>();
        if (floatingObject != null && !m_FloatingObjects.Contains(floatingObject))
        {
            if (_IntoWaterAudios.Length > 0 && _Type == Type.Interaction)
            {
                int index = Random.Range(0, _IntoWaterAudios.Length);
                GameObject music = new GameObject("Audio:" + _IntoWaterAudios[index].name);
                music.transform.parent = transform;
                AudioSource audioSource = music.AddComponent<AudioSource>();
                audioSource.clip = _IntoWaterAudios[index];
                if (_collider.GetComponent<Rigidbody2D>())
                {
                    audioSource.volume = _collider.GetComponent<Rigidbody2D>().velocity.magnitude * 0.05f;
                }
                audioSource.Play();
                Destroy(music, _IntoWaterAudios[index].length);
            }
            m_Rigidbodies.Add(_collider.GetComponent<Rigidbody2D>());
            m_FloatingObjects.Add(floatingObject);
        }
    }

    /// <summary>
    /// Removes the object from both lists together, which keeps their indices aligned.
    /// </summary>
    private void OnTriggerExit2D(Collider2D _collider)
    {
        FloatingObject floatingObject = _collider.GetComponent<FloatingObject>();
        if (floatingObject != null)
        {
            m_Rigidbodies.Remove(_collider.GetComponent<Rigidbody2D>());
            m_FloatingObjects.Remove(floatingObject);
        }
    }

    /// <summary>
    /// xpos is in this object's local x, because WaterDetector passes its own local position.
    /// Example with unit scale and _MaxVelocity 30: velocity (0,-40) becomes (0,-4), which is
    /// clamped to -1.5. The node then gets 0.8*-1.5 = -1.2 added to its velocity, pushing it down.
    /// </summary>
    public void Splash(float xpos, Vector2 velocity)
    {
        if (_Type == Type.Animation) { return; }
        velocity *= 0.1f;
        velocity.x *= _VelocityScale.x;
        velocity.y *= _VelocityScale.y;
        velocity.x = Mathf.Clamp(velocity.x, -_MaxVelocity.x * 0.05f, _MaxVelocity.x * 0.05f);
        velocity.y = Mathf.Clamp(velocity.y, -_MaxVelocity.y * 0.05f, _MaxVelocity.y * 0.05f);

        if (xpos >= _NodeXs[0] && xpos <= _NodeXs[_NodeXs.Length - 1])
        {
            xpos -= _NodeXs[0];
            // Maps x proportionally to the nearest node. With nodes from -5 to 5 and 11 nodes,
            // xpos 1.2 shifts to 6.2, and 10*0.62 = 6.2 rounds to node 6.
            int index = Mathf.RoundToInt((_NodeXs.Length - 1) * (xpos / (_NodeXs[_NodeXs.Length - 1] - _NodeXs[0])));
            _Velocities[index] += velocity.y * 0.8f + Mathf.Abs(velocity.x) * 0.2f;
            // Particles, and possibly sound, follow only on a random fraction of calls: a
            // _SplashRate of 0.1 gives about one in ten.
            if (_Splash && Random.value < _SplashRate)
            {
                //发射浪花粒子
                float contactPointVelocity = 0.5f + Mathf.Abs(velocity.x) * 2 + Mathf.Abs(velocity.y) * 4;
				//浪花声音
				if(GetComponent<Renderer>().isVisible && _SplashAudios.Length > 0 && _Type == Type.Interaction && Time.time - m_LastWaterAudioTime > Random.Range(0.15f,0.3f)){
					// Sound needs the water to be visible, clips to be assigned, and a random gap
					// of 0.15 to 0.3 s since the last splash sound.
					int index_audio = Random.Range (0, _SplashAudios.Length);
					GameObject music = new GameObject ("Audio:" + _SplashAudios [index_audio].name);
					music.transform.parent = transform;
					AudioSource audioSource = music.AddComponent<AudioSource> ();
					audioSource.clip = _SplashAudios [index_audio];
					audioSource.volume = contactPointVelocity * 0.5f;
					audioSource.Play ();
                    Destroy(music, _SplashAudios[index_audio].length);
					m_LastWaterAudioTime = Time.time;
				}
				//发射浪花粒子
                Vector3 contactPointPosition = transform.TransformPoint(new Vector3(_NodeXs[index], _NodeYs[index] - 0.5f, 0));
                // Spray tilts with horizontal speed: vx 0 gives -90 and vx 1 gives -45, with 45*vx
                // clamped to ±75 before the offset.
                float angle = Mathf.Clamp(45 * velocity.x, -75, 75) - 90;
                Quaternion partcilRotate = Quaternion.Euler(new Vector3(angle, 90, -90));
                GameObject spaly = Instantiate(_Splash, contactPointPosition, partcilRotate);
                spaly.transform.parent = transform;
                ParticleSystem particleSystem = spaly.GetComponent<ParticleSystem>();
                ParticleSystem.MainModule main = particleSystem.main;
                main.startColor = _SplashColor;
                main.startColor = _SplashColor;
                // For example, vy -1.5 gives 5 + (3.75+1)^2 ≈ 27.6.
                main.startSpeed = 5 + Mathf.Pow(Mathf.Abs(velocity.y * 2.5f) + 1, 2);
                main.startLifetime = contactPointVelocity;
                // Particles draw in the water's sorting layer and order.
                particleSystem.GetComponent<Renderer>().sortingLayerName = GetComponent<Renderer>().sortingLayerName;
                particleSystem.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder;
                particleSystem.Play();
                Destroy(spaly, contactPointVelocity);
            }
        }
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        // Draws the outline at the object's position using _Size, ignoring rotation and scale.
        Gizmos.DrawWireCube(transform.position, new Vector3(_Size.x, _Size.y, 0));
    }
}

/// <summary>
/// Child trigger that CreateWater makes for each edge. Start reads Water from the parent, so this
/// must sit directly under a Water. Both entry and exit send its local x, the edge centre in
/// Water's space, and the hitting body's velocity to Splash. Colliders without a Rigidbody2D are
/// ignored.
/// </summary>
public class WaterDetector : MonoBehaviour
{
    private Water m_Water;
    private Transform m_Transform;

    void Start()
    {
        m_Transform = transform;
        m_Water = transform.parent.GetComponent<Water>();
    }
    void OnTriggerEnter2D(Collider2D Hit)
    {
        if (Hit.GetComponent<Rigidbody2D>() != null)
        {
            m_Water.Splash(m_Transform.localPosition.x, Hit.GetComponent<Rigidbody2D>().velocity);
        }
    }

    void OnTriggerExit2D(Collider2D Hit)
    {
        if (Hit.GetComponent<Rigidbody2D>() != null)
        {
            m_Water.Splash(m_Transform.localPosition.x, Hit.GetComponent<Rigidbody2D>().velocity);
        }
    }
}
