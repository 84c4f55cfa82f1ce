using UnityEngine;

namespace Amnesia
{
public class ActorClothesControl : MonoBehaviour
{
	public GameObjectList[] clothes;

	// shows the outfit clothes[id] and hides the others
	public void ChangeClothes(string id)
	{
		int index = int.Parse(id);
		for (int i = 0; i < clothes.Length; i++)
		{
			if (i != index)
			{
				SetOutfit(i, false);
			}
		}
		SetOutfit(index, true);
	}

	// shows or hides the outfit clothes[id] over the one worn
	public void AddRemoveClothes(string id, bool add)
	{
		SetOutfit(int.Parse(id), add);
	}

	void SetOutfit(int index, bool active)
	{
		foreach (GameObject part in clothes[index].outfit)
		{
			part.SetActive(active);
		}
	}
}
}
