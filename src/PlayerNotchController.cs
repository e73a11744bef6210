using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills a row of notch slots: slot 0 always shows the local player and the opponent ids fill the
/// slots after it in order. Any ids beyond the last slot are dropped, so five slots show at most
/// four opponents.
/// </summary>
public class PlayerNotchController : MonoBehaviour 
{
	[SerializeField] private List<PlayerNotchView> notches = new List<PlayerNotchView>(5);

	private void Awake()
	{
		foreach(PlayerNotchView pnv in notches)
		{
			pnv.Disable();
		}
	}

	public void UpdateNotches(List<int> opponents)
	{
		// Every slot is cleared first, so a shorter list leaves the later slots hidden.
		foreach(PlayerNotchView pnv in notches)
		{
			pnv.Disable();
		}

		notches[0].Enable(PlayerModel.id);

		for(int i = 0; i < opponents.Count; i ++)
		{
			if(i + 1 < notches.Count)
			{
				notches[i+1].Enable(opponents[i]);
			}
		}
	}

	public void AddSelf()
	{
		notches[0].Enable(PlayerModel.id);
	}
}
