/*
 * Feeds randomly made paylines to the PaylineFX on the same GameObject to preview its display
 * modes. FakePaylineData builds effectivePayline lines. Each line has one random row per column of
 * the PaylineFX grid and an effective symbol count from 2 up to xcount - 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace slotgame.toolkit
{
	public class FakePaylineFX : MonoBehaviour {

		public int effectivePayline = 4;

		/// <summary>
		/// Looks the component up again on every access, so a PaylineFX must sit on this
		/// GameObject.
		/// </summary>
		slotgame.toolkit.line.PaylineFX PaylineFx{
			get{
				return GetComponent<slotgame.toolkit.line.PaylineFX>();
			}
		}

		public void FakeAll(){
			slotgame.toolkit.line.PaylineFX paylineFx = PaylineFx;
			List<WildPaylineFeature>  fakeList = new FakePaylineData().GetList(paylineFx.xcount,paylineFx.ycount ,effectivePayline ,2,paylineFx.xcount);
			PaylineFx.ShowAll( fakeList);
		}

		public void FakeAllThenStep(){
			slotgame.toolkit.line.PaylineFX paylineFx = PaylineFx;
			List<WildPaylineFeature>  fakeList = new FakePaylineData().GetList(paylineFx.xcount,paylineFx.ycount ,effectivePayline ,2,paylineFx.xcount);
			PaylineFx.ShowAll( fakeList , 2);
		}

		public void FakeStepByStep(){
			slotgame.toolkit.line.PaylineFX paylineFx = PaylineFx;
			List<WildPaylineFeature>  fakeList = new FakePaylineData().GetList(paylineFx.xcount,paylineFx.ycount ,effectivePayline ,2,paylineFx.xcount);
			paylineFx.ShowOrdered( fakeList , 2);
		}

		public void Clear(){
			PaylineFx.Clear();
		}
	}

	public class FakePaylineData
	{
		/// <summary>
		/// min is inclusive and max exclusive; min 2 and max 5 give counts from 2 to 4.
		/// </summary>
		public List<WildPaylineFeature> GetList(int xcount , int ycount , int count , int min ,int max)
		{
			List<WildPaylineFeature> fakePayline = new List<WildPaylineFeature>();
			for(int i = 0 ;i<count;i++){
				WildPaylineFeature wildPlayline = new WildPaylineFeature();
				wildPlayline.payline = FakePayline(xcount,ycount);
				wildPlayline.effectiveSymbolCount = Random.Range(min , max);
				fakePayline.Add(wildPlayline);
			}
			return fakePayline;
		}

		public int[] FakePayline(int xcount,int ycount)
		{
			// Entry i is the row for column i, from 0 to ycount-1.
			int[] payline = new int[xcount];
			for(int i = 0;i<xcount;i++){
				int j = Random.Range(0,ycount);
				payline[i] = j;
			}
			return payline;
		}
	}
}
