// Stand-in for the 2D Toolkit text mesh (tk2dTextMesh), a renderer plug-in: a component holding
// its text and colours; Commit does nothing more.
using UnityEngine;

public class tk2dTextMesh : Component
{
	public string text = string.Empty;
	public Color color = Color.white;
	public Color color2 = Color.white;

	public void Commit()
	{
	}
}
