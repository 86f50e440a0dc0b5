/*
 * In the editor only, keeps the mesh on the shared atlas material and sets its atlas and texture
 * name from tx before the base update runs.
 */
using UnityEngine;

using TexturePacker;

[ExecuteInEditMode]
public class MyMeshTexture : TPMeshTexture {
	public MyTextures tx;
	
	protected override void Update () {
		if( !Application.isPlaying ){
			
			if( renderer.sharedMaterial != MyAtlasController.atlasMaterial )
				renderer.sharedMaterial = MyAtlasController.atlasMaterial;
			
			atlas = Atlases.EXAMPLE;
			texture = tx.ToString();
			
			base.Update();
		}
	}
}
