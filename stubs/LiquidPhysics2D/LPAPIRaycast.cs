// Stand-in for Liquid Physics 2D's native raycast API (physics engine: plain stand-in; no fixtures, particles hit as circles).
// Buffer of floats: [numFixtures, numParticles, then per hit: parentIndex, index, x, y, normalX, normalY, fraction].
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public static class LPAPIRaycast
{
    private static IntPtr buffer = IntPtr.Zero;
    private static int capacity;

    public static IntPtr RaycastWorld(IntPtr world, float x1, float y1, float x2, float y2, int mode, bool checkParticles)
    {
        var hits = new List<float[]>();
        LPManager manager = null;
        foreach (LPManager m in UnityEngine.Object.FindObjectsOfType<LPManager>())
            if (m.GetPtr() == world)
                manager = m;
        if (checkParticles && manager != null)
        {
            Vector2 a = new Vector2(x1, y1);
            Vector2 d = new Vector2(x2 - x1, y2 - y1);
            float r = LPManager.ParticleRadius;
            for (int i = 0; i < manager.particles.Count; i++)
            {
                Vector2 c = manager.particles[i].Position;
                Vector2 f = a - c;
                float qa = Vector2.Dot(d, d), qb = 2 * Vector2.Dot(f, d), qc = Vector2.Dot(f, f) - r * r;
                float t;
                Vector2 normal;
                if (qc <= 0)
                {
                    t = 0;
                    normal = qa > 0 ? -d.normalized : Vector2.zero;
                }
                else
                {
                    float disc = qb * qb - 4 * qa * qc;
                    if (qa <= 0 || disc < 0)
                        continue;
                    t = (-qb - Mathf.Sqrt(disc)) / (2 * qa);
                    if (t < 0 || t > 1)
                        continue;
                    normal = (a + d * t - c) / r;
                }
                Vector2 p = a + d * t;
                hits.Add(new float[] { 0, i, p.x, p.y, normal.x, normal.y, t });
            }
            hits.Sort((h1, h2) => h1[6].CompareTo(h2[6]));
        }
        float[] data = new float[2 + 7 * hits.Count];
        data[1] = hits.Count;
        for (int i = 0; i < hits.Count; i++)
            Array.Copy(hits[i], 0, data, 2 + 7 * i, 7);
        if (data.Length > capacity)
        {
            ReleaseBuffer();
            capacity = data.Length;
            buffer = Marshal.AllocHGlobal(capacity * sizeof(float));
        }
        Marshal.Copy(data, 0, buffer, data.Length);
        return buffer;
    }

    internal static void ReleaseBuffer()
    {
        if (buffer != IntPtr.Zero)
            Marshal.FreeHGlobal(buffer);
        buffer = IntPtr.Zero;
        capacity = 0;
    }
}
