/*
 * Binds a render target, and draws pass 0 of a material over a quad in GL immediate mode under an
 * orthographic projection.
 */
using UnityEngine;


public class FullScreenRenderer
{
    public FullScreenRenderer()
    { }

    public static void setRT(RenderTexture rt)
    {
        Graphics.SetRenderTarget(rt);
        RenderTexture.active = rt;
    }

	public static void render(Material material)
	{
		// With these values the quad runs from -1 to 1 on x and y, with texture coordinates from 0
		// to 1.
		float u = 0;
		float v = 0;
		float lu = 1;
		float lv = 0;
		GL.PushMatrix();
		GL.LoadOrtho();
		material.SetPass(0);
		GL.Begin(GL.QUADS);
		GL.TexCoord2(0, lv);
		GL.Vertex3( -1-u, -1+v, 0);
		GL.TexCoord2(0, lu);
		GL.Vertex3( -1-u, 1+v, 0);
		GL.TexCoord2(1, lu);
		GL.Vertex3( 1-u, 1+v, 0);
		GL.TexCoord2(1, lv);
		GL.Vertex3( 1-u, -1+v, 0);
		GL.End();
		GL.PopMatrix();
	}
}
