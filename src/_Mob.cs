using UnityEngine;

public class _Mob {
	public float movespeed; //mob move speed
	public int chp; //mob hp
	public int atk;	//mob atk add graph
	public int mid; //graph face start idx
};
