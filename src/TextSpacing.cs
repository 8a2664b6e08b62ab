/*
 * Widens the spacing of a UI Text mesh by shifting each character right by _textSpacing times its
 * character index, so the first character stays in place. It edits the triangle vertex stream,
 * then writes the moved positions back into the VertexHelper's quad vertices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    /// <summary>
    /// 比例
    /// </summary>
    public float _textSpacing = 1;

    /// <summary>
    /// 修改每个字体的位置
    /// </summary>
    /// <param name="vh"></param>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        int count = vh.currentIndexCount;
        UIVertex vertex;
        // Every character is 6 stream vertices (two triangles), so i / 6 is the character index,
        // and starting at 6 skips the first character.
        for (int i = 6; i < count; i++)
        {
            vertex = vertexList[i];
            vertex.position += new Vector3(_textSpacing * (i / 6), 0, 0);
            vertexList[i] = vertex;
            // Stream positions 0, 1 and 2 map to quad vertices 0, 1 and 2, and position 4 maps to
            // vertex 3. Positions 3 and 5 repeat vertices already written. For example, i = 8 is
            // character 1 and writes quad vertex 6.
            if (i % 6 <= 2)
                vh.SetUIVertex(vertex, i / 6 * 4 + i % 6);
            if (i % 6 == 4)
                vh.SetUIVertex(vertex, i / 6 * 4 + i % 6 - 1);
        }
    }
}
