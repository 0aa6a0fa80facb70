/*
 * Shifts the render queue of every material on the object's Renderer by a depth offset, applying
 * the serialized DEPTH once on Awake.
 */
using UnityEngine;

namespace ym{
public class Material_Depth : MonoBehaviour {

	[SerializeField]
	private int DEPTH;	//!< 描画深度
	[SerializeField]
	private int RENDER_QUEUE;	//!< レンダーキュー

	void Awake()
	{
		ChangeDepth( DEPTH );
	}

	//--------------------------------------------------------------------------
	// @brief		深度値の変更
	// @param[in]		int _adjustmentValue	:		調整値
	// @return		戻り値なし
	//--------------------------------------------------------------------------
	public void ChangeDepth( int _adjustmentValue ){
		DEPTH = _adjustmentValue;

		//深度値を変更できないmesh系は直で変更
		int len = base.gameObject.GetComponent<Renderer>().materials.Length;
		for ( int i = 0; i < len; i++ ) {
			// Adds to the current queue instead of setting it, so repeated calls stack: 3000
			// shifted by 5 twice gives 3010. RENDER_QUEUE keeps the last material's value.
			base.gameObject.GetComponent<Renderer>().materials[ i ].renderQueue = base.gameObject.GetComponent<Renderer>().materials[ i ].renderQueue + DEPTH;
			RENDER_QUEUE = base.gameObject.GetComponent<Renderer>().materials[ i ].renderQueue;
		}
	}
}
}
