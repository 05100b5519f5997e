/*
 * Slides this panel horizontally with DOTween over half a second, to local x -250 when shown and
 * to -780 when hidden.
 */
using UnityEngine;
using DG.Tweening;

namespace HundredBeef
{
	public class DownUILeftBg : SingletonMono<DownUILeftBg> 
	{

		public void ShowDownUILeftBG()
		{
			transform.DOLocalMoveX (-250, 0.5f);
		}

		public void HideDownUILeftBG()
		{
			transform.DOLocalMoveX (-780, 0.5f);
		}
	}
}
