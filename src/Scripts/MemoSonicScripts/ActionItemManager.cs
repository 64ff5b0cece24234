/*
 * Finds an ActionItemController in actionItems, either the one nearest to a local position or the
 * first whose GameObject name matches exactly.
 */
using UnityEngine;

public class ActionItemManager : MonoBehaviour {

	public ActionItemController[] actionItems;

	void Start () {
	
	}

	void Update () {
	
	}

	public ActionItemController getActionItemByPosition (Vector3 position) {
		// The far-away start point lets the first item win. A strict less-than keeps the earlier
		// item on ties. Items are compared by localPosition.
		Vector3 closest = Vector3.one * int.MaxValue;
		ActionItemController retval = null;
		foreach (ActionItemController item in actionItems) {
			if (Vector3.Distance (item.transform.localPosition, position) < Vector3.Distance (closest, position)) {
				closest = item.transform.localPosition;
				retval = item;
			}
		}
		return retval;
	}

	public ActionItemController getActionItemByName (string name) {
		foreach (ActionItemController aic in actionItems) {
			if (aic.name == name) {
				return aic;
			}
		}
		// No match yields null.
		return null;
	}

}
