/*
 * Rebuilds the statistics list each time it is enabled: the old rows are removed, and one row is
 * created per saved letter.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatisticsScrollList : MonoBehaviour
{
	public GameObject itemPrefab;
	public Transform contentPanel;
	public List<StatisticsItem> itemList;

	void OnEnable()
	{
		setItems(SingletonSaver<GlobaleStates>.Instance.alleBuchstaben);
	}

	private void setItems(Buchstabe[] buchstaben)
	{
		// Zuerst alle bestehenden Items zerstören.
		List<GameObject> childs = new List<GameObject>();
		// Children are collected before being destroyed, so the transform hierarchy is not changed
		// while it is being iterated.
		foreach (Transform child in contentPanel)
		{
			childs.Add(child.gameObject);
		}
		childs.ForEach(child => Destroy(child));
		itemList.Clear();

		// neue Items einsetzen.
		for (int i = 0; i < buchstaben.Length; i++)
		{
			GameObject item = Instantiate(itemPrefab);
			// false keeps the prefab's local layout instead of its world position, so the row fits
			// the panel.
			item.transform.SetParent(contentPanel, false);
			StatisticsItem statisticsItem = item.GetComponent<StatisticsItem>();
			statisticsItem.Setup(buchstaben[i].buchstabe, buchstaben[i].hoerenDranGewesen, buchstaben[i].quoteHoeren(), buchstaben[i].gebenDranGewesen, buchstaben[i].quoteGeben());
			itemList.Add(statisticsItem);
		}
	}
}
