/*
 * At Awake, replaces the shader on this object's material with the one found by ShaderName. The
 * target is picked from the flags in order: UI Image, then particle Renderer, then
 * SkinnedMeshRenderer, and otherwise MeshRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class FindShader : MonoBehaviour {

	public bool IsImage = true;
	public bool IsParticle;
	public bool IsSkinMeshRender;
	public string ShaderName;
	void Awake () {
		// Only the first true flag counts, so IsImage (true by default) must be cleared for the
		// other branches to run.
		if(IsImage)
		{
			Image image = this.gameObject.GetComponent<Image>();
			image.material.shader = Shader.Find(ShaderName);
		}
		else if(IsParticle)
		{
			Renderer m_renderer = this.GetComponent<Renderer>();
			m_renderer.material.shader = Shader.Find(ShaderName);
		}
		else if(IsSkinMeshRender)
		{
			Material mat = this.GetComponent<SkinnedMeshRenderer>().material;
			mat.shader = Shader.Find(ShaderName);
		}
		else
		{
			Material mat = this.GetComponent<MeshRenderer>().material;
			mat.shader = Shader.Find(ShaderName);
		}
	}
}
