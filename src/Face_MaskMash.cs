/*
 * Copies eye and eyebrow blend shape weights from a character's face mesh onto its separate eye
 * mask so the mask follows the face's expressions. Set finds both skinned renderers by child name
 * and keeps their shared meshes. Run then copies eighteen weights, pairing each face shape with
 * the mask shape of the same name prefixed by Mask_. Run does nothing until Set has found both
 * renderers. Each weight is read from the face renderer's current state, so the copy matches
 * whatever the face shows at the moment Run is called.
 */
using UnityEngine;


//根據臉部修改伺服臉部眼罩
public class Face_MaskMash
{
	Transform g_Transform;
	SkinnedMeshRenderer g_Face;
	SkinnedMeshRenderer g_MaskFace;
	Mesh g_FaceMesh;
	Mesh g_MaskFaceMesh;
	
	public Face_MaskMash ()
	{}

	public void Set( Transform trans )
	{
		// The field is assigned before the null check, so a failed Set leaves it null while any
		// renderers found by an earlier call stay in place.
		g_Transform = trans;
		if ( g_Transform == null )
		{
			Debug.LogError ( "Face_MaskMesh.Set錯誤" );
			return;
		}

		Transform faceMesh = Common.FindChild(g_Transform, "WizardGirl_Face_Mesh");
		if ( faceMesh != null )
		{
			g_Face = faceMesh.GetComponent<SkinnedMeshRenderer>();
			// The shared mesh is kept to turn shape names into indices, and that lookup happens by
			// name on every Run rather than once here.
			g_FaceMesh = g_Face.sharedMesh;
		}
		Transform maskFaceMesh = Common.FindChild(g_Transform, "WizardGirl_Eye_Mask");
		if ( maskFaceMesh != null )
		{
			g_MaskFace = maskFaceMesh.GetComponent<SkinnedMeshRenderer>();
			g_MaskFaceMesh = g_MaskFace.sharedMesh;
		}
	}

	public void Run()
	{
		//假如沒有中轉骨架，則跳出
		if(g_Face == null || g_MaskFace == null)
		{
			return;
		}

		// Each pair below reads a face weight and writes it unchanged, so a face shape at 60 gives
		// the matching mask shape 60.
		float weight = 0;

		// GetBlendShapeIndex returns -1 for a name the mesh lacks.
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyel_CloseL"));			//眯眼:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyel_CloseL"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyel_CloseR"));			//眯眼:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyel_CloseR"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eye_PainL"));				//痛眼:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eye_PainL"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eye_PainR"));				//痛眼:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eye_PainR"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eye_HappyL02"));			//爽眼:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eye_HappyL02"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eye_HappyR02"));			//爽眼:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eye_HappyR02"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eye_DoubtL"));				//懷疑:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eye_DoubtL"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eye_DoubtR"));				//懷疑:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eye_DoubtR"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_AngryL"));		//生氣眼:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_AngryL"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_AngryR"));		//生氣眼:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_AngryR"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_ConfidenceL"));	//自信眼:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_ConfidenceL"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_ConfidenceR"));	//自信眼:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_ConfidenceR"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_SadL"));			//悲傷眼:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_SadL"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_SadR"));			//悲傷眼:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_SadR"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_KindL"));		//和氣極:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_KindL"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_KindR"));		//和氣極:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_KindR"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_AngryL02"));		//生氣極:左
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_AngryL02"),weight);
		weight = g_Face.GetBlendShapeWeight(g_FaceMesh.GetBlendShapeIndex("Eyebrow_AngryR02"));		//生氣極:右
		g_MaskFace.SetBlendShapeWeight(g_MaskFaceMesh.GetBlendShapeIndex("Mask_Eyebrow_AngryR02"),weight);
	}
}
