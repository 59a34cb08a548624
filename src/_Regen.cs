using UnityEngine;
using System.Collections.Generic;

//mob regenerative class

public class _Regen {
	public float time;	//time
	public float atkup;	//atk up  0~1
	public float chpup;	//hp up 0~1
	public int boss;	//boss idx
	public List<int> arrays = new List<int>();	//mob kind ~ make array
	public int rushno;	//rush no
};
