/*
 * Rewrites the UV coordinates of three families of 53 path meshes loaded from Resources at start.
 * Vertices are handled in pairs: both take the even vertex's x as u, and v is 0.235 and 0 for the
 * XY up meshes, 1 and 0 for the XY down meshes, and 0.235 and 1 for the XZ meshes.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class UVMap : MonoBehaviour
    {

        Mesh[] XYmesh;
        Mesh[] XYDownMesh;
        Mesh[] XZmesh;

        // Start is called before the first frame update
        void Start()
        {
            XYmesh = new Mesh[53];
            XYDownMesh = new Mesh[53];
            XZmesh = new Mesh[53];

            for (int i = 0; i < 53; i++)
            {
                // Resource paths are the family name followed by an index from 0 to 52.
                XYmesh[i] = Resources.Load("Mesh/PathPartXYUp" + i) as Mesh;
                XYDownMesh[i] = Resources.Load("Mesh/PathPartXYDown" + i) as Mesh;
                XZmesh[i] = Resources.Load("Mesh/PathPartXZ" + i) as Mesh;
            }

            XYUVChange(XYmesh,0.235f);
            XYUVChange(XYDownMesh,1f);
            XZUVChange();
        }

        void XYUVChange(Mesh[] XYmesh,float y)
        {
            for (int i = 0; i < XYmesh.Length; i++)
            {
                Vector3[] UVvertices = XYmesh[i].vertices;
                Vector2[] UV = new Vector2[UVvertices.Length];

                // Steps by two and writes j + 1, so each mesh needs an even vertex count; the odd
                // vertex reuses its partner's x.
                for (int j = 0; j < UV.Length; j += 2)
                {
                    UV[j] = new Vector2(UVvertices[j].x, y);
                    UV[j + 1] = new Vector2(UVvertices[j].x, 0);
                }
                XYmesh[i].uv = UV;
            }
        }

        void XZUVChange()
        {
            for (int i = 0; i < XZmesh.Length; i++)
            {
                Vector3[] UVvertices = XZmesh[i].vertices;
                Vector2[] UV = new Vector2[UVvertices.Length];

                for (int j = 0; j < UV.Length; j += 2)
                {
                    UV[j] = new Vector2(UVvertices[j].x, 0.235f);
                    UV[j + 1] = new Vector2(UVvertices[j].x, 1f);
                }
                XZmesh[i].uv = UV;
            }
        }
    }
}
