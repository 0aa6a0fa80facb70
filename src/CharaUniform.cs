/*
 * Dresses a character in a numbered uniform by swapping the materials and face meshes of every
 * MeshRenderer below rootBone. Materials come from the UniformListManager singleton and meshes
 * from CAC.ULM. SetUniform forwards to ChangeMaterial, SetMaterial forces one material into every
 * slot, and ChangeDepth attaches a Material_Depth to each renderer.
 */
using UnityEngine;
using ym;

[ExecuteInEditMode]
public class CharaUniform : MonoBehaviour {
	[SerializeField] private Transform rootBone;

	public void SetUniform(int _uniformNo, bool _isGirl = false, bool _noneOutLine = false) {
		ChangeMaterial(_uniformNo, _isGirl, _noneOutLine);
	}

	public void SetMaterial(Material _mat) {
		MeshRenderer[] meshes = rootBone.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < meshes.Length; i++) {
			// Renderer.materials returns a copy of the array, so the slots are edited in that copy
			// and the whole array is assigned back.
			Material[] mats = meshes[i].materials;
			for (int k = 0; k < mats.Length; k++) {
				mats[k] = _mat;
			}
			meshes[i].materials = mats;
		}
	}

	private void ChangeMaterial(int _uniformNo, bool _isGirl = false, bool _noneOutLine = false) {
		// The girl body material is used only when the character is a girl and the uniform is in
		// the no-hair list; every other case gets the regular body material.
		Material bodyMat = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, _isGirl && SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo));
		MeshRenderer[] meshes = rootBone.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < meshes.Length; i++) {
			// Renderers with one slot get the body material, renderers with two slots also get a
			// face mesh, and any other slot count is left unchanged.
			if (meshes[i].materials.Length == 1) {
				meshes[i].material = bodyMat;
			}
			else if (meshes[i].materials.Length == 2) {
				Material[] mats = meshes[i].materials;
				MeshFilter meshFilter = meshes[i].GetComponent<MeshFilter>();
				// 髪マテリアル無しならどっちも体のマテリアル
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo)) {
					// No-hair uniforms take the boy face mesh whether or not _isGirl is set.
					mats[0] = mats[1] = bodyMat;
					if (_noneOutLine) {
						meshFilter.mesh = CAC.ULM.GetBoyFaceMeshNoneOutLine();
					}
					else {
						meshFilter.mesh = CAC.ULM.GetBoyFaceMesh();
					}
				}
				else {
					// With an outline, the hair goes in slot 1 and the face or body goes in slot
					// 0. Without an outline the order flips, so _noneOutLine true puts the hair in
					// slot 0.
					int hairSlot = _noneOutLine ? 0 : 1;
					// 表裏に応じてマテリアル切り替え
					mats[hairSlot] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial();
					if (_isGirl) {
						mats[1 - hairSlot] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
						if (_noneOutLine) {
							meshFilter.mesh = CAC.ULM.GetGirlFaceMeshNoneOutLine();
						}
						else {
							meshFilter.mesh = CAC.ULM.GetGirlFaceMesh();
						}
					}
					else {
						mats[1 - hairSlot] = bodyMat;
						if (_noneOutLine) {
							meshFilter.mesh = CAC.ULM.GetBoyFaceMeshNoneOutLine();
						}
						else {
							meshFilter.mesh = CAC.ULM.GetBoyFaceMesh();
						}
					}
				}
				meshes[i].materials = mats;
			}
		}
	}

	public void ChangeDepth(int _adjustmentValue) {
		MeshRenderer[] meshes = rootBone.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < meshes.Length; i++) {
			Debug.Log("Change : " + i);
			meshes[i].gameObject.AddComponent<Material_Depth>().ChangeDepth(_adjustmentValue);
		}
	}
}
