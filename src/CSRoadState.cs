/*
 * A serializable record, set in the inspector, of whether each of four diagonal directions can be
 * travelled and which actor layer each uses. The getters return copies, so callers can change the
 * results without altering the stored fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CSRoadState {
	public enum DirectionType {
		LeftUp = 0,
		LeftDown = 1,
		RightUp = 2,
		RightDown = 3
	}

	[Serializable]
	public class DirectionOfTravel {
		public bool CanTravel;
		public int ActorLayer;

		public DirectionOfTravel Copy() {
			return new DirectionOfTravel() {
				CanTravel = this.CanTravel,
				ActorLayer = this.ActorLayer,
			};
		}
	}

	[SerializeField]
	private DirectionOfTravel m_LeftUp;
	[SerializeField]
	private DirectionOfTravel m_LeftDown;
	[SerializeField]
	private DirectionOfTravel m_RightUp;
	[SerializeField]
	private DirectionOfTravel m_RightDown;

	public DirectionOfTravel GetDirectionOfTravel(DirectionType type) {
		DirectionOfTravel result;

		switch (type) {
			case DirectionType.LeftUp:
				result = this.m_LeftUp.Copy();
				break;
			case DirectionType.LeftDown:
				result = this.m_LeftDown.Copy();
				break;
			case DirectionType.RightUp:
				result = this.m_RightUp.Copy();
				break;
			// Covers RightDown and also any int cast to DirectionType outside 0–3.
			default:
				result = this.m_RightDown.Copy();
				break;
		}

		return result;
	}

	/// <summary>
	/// The list order matches the DirectionType values 0–3, so (int)type indexes it.
	/// </summary>
	public List<DirectionOfTravel> GetDirectionOfTravelList() {
		return new List<DirectionOfTravel>() {
			m_LeftUp.Copy(),
			m_LeftDown.Copy(),
			m_RightUp.Copy(),
			m_RightDown.Copy()
		};
	}
}
