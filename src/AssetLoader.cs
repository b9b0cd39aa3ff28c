/*
 * Loads assets embedded in the assembly under the "LavenderOnions.assets." prefix and turns them
 * into Unity textures, sprites and meshes. Bytes reads a resource by file name, and the other
 * methods build on it. Texture and Icon decode PNG data through Load. Mesh parses OBJ text into a
 * single-submesh Mesh.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Globalization;
using UnityEngine;

namespace LavenderOnions
{
    internal static class AssetLoader
    {
        private static byte[] Bytes(string file)
        {
            // The resource name is the namespace-qualified path, so a file "x.png" must be
            // embedded as "LavenderOnions.assets.x.png".
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("LavenderOnions.assets." + file))
            {
                if (s == null) throw new FileNotFoundException("Embedded asset missing: " + file);
                byte[] b = new byte[s.Length];
                s.Read(b, 0, b.Length);
                return b;
            }
        }

        // PNG decoding lives in UnityEngine.ImageConversionModule;
        // call it by reflection to keep the build independent of that module's presence.
        private static void Load(Texture2D t, byte[] data)
        {
            Type conv = Type.GetType("UnityEngine.ImageConversion, UnityEngine.ImageConversionModule");
            MethodInfo m = conv.GetMethod("LoadImage", new Type[] { typeof(Texture2D), typeof(byte[]) });
            m.Invoke(null, new object[] { t, data });
        }

        internal static Texture2D Texture(string file)
        {
            // The 2x2 size is a placeholder that LoadImage replaces with the image's own size;
            // mipmaps are on here because tiled textures are sampled at many distances.
            Texture2D t = new Texture2D(2, 2, TextureFormat.RGBA32, true);
            Load(t, Bytes(file));
            t.wrapMode = TextureWrapMode.Repeat;
            t.filterMode = FilterMode.Bilinear;
            return t;
        }

        internal static Sprite Icon(string file)
        {
            Texture2D t = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            Load(t, Bytes(file));
            // The sprite covers the whole image with a centred pivot at 100 pixels per world unit,
            // so a 200-pixel icon spans two units.
            return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100f);
        }

        // Minimal OBJ loader. X is negated on the way in and the triangle winding
        // reversed to match; flip additionally mirrors X and Y.
        internal static Mesh Mesh(string file, float scale, Vector3 offset, bool flip = false)
        {
            List<Vector3> pos = new List<Vector3>(), nor = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>(), uvs = new List<Vector2>();
            List<Vector3> vert = new List<Vector3>(), normals = new List<Vector3>();
            List<int> tri = new List<int>();
            string text = Encoding.UTF8.GetString(Bytes(file));
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                // Lines shorter than two characters, such as blank lines, are skipped before
                // splitting.
                if (line.Length < 2) continue;
                string[] p = line.Split(' ');
                if (p[0] == "v")
                {
                    Vector3 v = new Vector3(-float.Parse(p[1], ci), float.Parse(p[2], ci), float.Parse(p[3], ci));
                    pos.Add(flip ? new Vector3(-v.x, -v.y, v.z) : v);
                }
                else if (p[0] == "vt") uv.Add(new Vector2(float.Parse(p[1], ci), float.Parse(p[2], ci)));
                else if (p[0] == "vn")
                {
                    Vector3 v = new Vector3(-float.Parse(p[1], ci), float.Parse(p[2], ci), float.Parse(p[3], ci));
                    nor.Add(flip ? new Vector3(-v.x, -v.y, v.z) : v);
                }
                else if (p[0] == "f")
                {
                    // Each face corner becomes a new vertex, so b is where this face's vertices
                    // start and corners are never shared between faces.
                    int b = vert.Count;
                    for (int i = 1; i < p.Length; i++)
                    {
                        string[] idx = p[i].Split('/');
                        // OBJ indices are 1-based and faces must use the v/vt/vn form. Scale
                        // applies to positions only, and the offset is added after scaling.
                        vert.Add(pos[int.Parse(idx[0]) - 1] * scale + offset);
                        uvs.Add(uv[int.Parse(idx[1]) - 1]);
                        normals.Add(nor[int.Parse(idx[2]) - 1]);
                    }
                    int n = p.Length - 1;
                    // The polygon is fanned from its first corner; a quad (n=4) gives (b,b+2,b+1)
                    // and (b,b+3,b+2).
                    for (int i = 1; i < n - 1; i++)
                    {
                        tri.Add(b); tri.Add(b + i + 1); tri.Add(b + i);
                    }
                }
            }
            Mesh m = new Mesh();
            m.name = file;
            m.SetVertices(vert);
            m.SetUVs(0, uvs);
            m.SetNormals(normals);
            m.SetTriangles(tri, 0);
            // Normals come from the file and are not recalculated; only bounds are.
            m.RecalculateBounds();
            return m;
        }
    }
}
