/*
 * Plain progress record: clear and entry counts, an entry cap and a rewarded list.
 */
using UnityEngine;
using System.Collections.Generic;

public class OverLimitProgressData 
{
	public int				obj;
	public List<int>		rewarded;
	public int				cleard;
	public int				entered;
	public int				enterMax;

	public OverLimitProgressData() {}
}
