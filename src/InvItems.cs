/*
 * Defines the inventory item identifiers used across scripts. Default means no item is held, and
 * NullItem is the unset filter value in UniversalEvent.
 */
using UnityEngine;

public class InvItems : MonoBehaviour{


	[System.Serializable]
	public enum IdItem
	{
		// 0
		Default,
		// #1
		Palka,
		
		// #2
		Matrasick,
		
		// #3
		Gorshock,
		
		// #4
		Provod,
		
		// #5
		ButilkaSetiketkoy,
		
		// #6
		Butilka,
		
		// #7
		Etiketka,
		
		// #8
		Samolet,
		
		// #9
		Doska,
		
		// #10
		Dinamit,
		
		// #11
		Rul,
		
		// #12
		ZOchki,
		
		// #13
		SOchki,
		
		// #14
		Vinchester,
		
		// #15
		Chan,
		
		// #16
		ChanLava,
		
		// #17
		MehMuha,
		
		// #18
		Chashka,
		
		// #19
		Gitara,
		
		// #20
		Akcii,
		
		// #21
		Book,
		
		// #22
		Shpriz,
		
		// #23
		WooDoo,
		
		// #24
		Chulok,
		
		// #25
		Bochka,
		
		// #26
		Wiski,
		
		// #27
		Konserva,
		
		// #28
		Rubin,
		
		// #29
		Anasteziya,
		
		/// <summary>
		/// Item names double as animation names, because UiZvezda.SetImageGetItem passes
		/// itemId.ToString() to PlayAnim, so renaming a member changes which animation plays.
		/// </summary>
		NullItem,
	}
}
