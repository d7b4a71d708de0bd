/*
 * Fills the alpha channel of the whole frame with 1 after each render, using a full-screen quad
 * and a material whose ShaderLab pass writes only alpha, ignoring depth and culling.
 */
using UnityEngine;

public class HeadCamera : MonoBehaviour
{
    Material	mat = null;

    void OnPostRender()
    {
        // The material is built once on first render and hidden from saving and the hierarchy.
        if (!mat)
        {
            mat = new Material("Shader \"Hidden/Alpha\" {SubShader {    Pass {        ZTest Always Cull Off ZWrite Off        ColorMask A        Color (1,1,1,1)    }}}");
            mat.shader.hideFlags = HideFlags.HideAndDontSave;
            mat.hideFlags = HideFlags.HideAndDontSave;
        }
        GL.PushMatrix();
        GL.LoadOrtho();
        for (var i = 0; i < mat.passCount; ++i)
        {
            mat.SetPass(i);
            GL.Begin(GL.QUADS);
            GL.Vertex3(0, 0, 0.1f);
            GL.Vertex3(1, 0, 0.1f);
            GL.Vertex3(1, 1, 0.1f);
            GL.Vertex3(0, 1, 0.1f);
            GL.End();
        }
        GL.PopMatrix();
    }
}
