using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Balls: material, the rotation the select screen shows, speed class (an index into
/// GameDataParams.BALL_SPEED_TYPE_NAME / COLOR) and thumbnail number. With no list set in the scene,
/// six balls are used, each with the material Resources loads as "Ball_" + number.
/// </summary>
public class BallListManager : SingletonCustom<BallListManager> {
	[Serializable]
	public class BallData {
		public Material material;
		public Vector3 showRot;
		public int speed;
		public int texNo;
	}

	[SerializeField] private List<BallData> ballList = new List<BallData>();

	//既定ボールのスピード区分
	private static readonly int[] DEFAULT_SPEED = { 1, 0, 2, 1, 0, 2 };

	public int GetBallNum() {
		return GetList().Count;
	}

	public Material GetMaterial(int _no) {
		return GetList()[_no].material;
	}

	public Vector3 GetShowRot(int _no) {
		return GetList()[_no].showRot;
	}

	public int GetSpeed(int _no) {
		return GetList()[_no].speed;
	}

	public int GetTexNo(int _no) {
		return GetList()[_no].texNo;
	}

	private List<BallData> GetList() {
		if (ballList.Count == 0) {
			for (int i = 0; i < DEFAULT_SPEED.Length; i++) {
				ballList.Add(new BallData() { material = Resources.Load<Material>("Ball_" + i), showRot = new Vector3(-15f, 30f, 0f), speed = DEFAULT_SPEED[i], texNo = i });
			}
		}
		return ballList;
	}
}
