/*
 * Asset mapping each group category to its assigned level order; Classic, Riddles and Trivia have
 * fields, and any other value returns null.
 */
using UnityEngine;

[CreateAssetMenu()]
public class GroupCategories : AdvancedScriptableObject<GroupCategories>
{
	public LevelOrder Classic;
	public LevelOrder Trivia;
	public LevelOrder Riddles;

	public LevelOrder GetLevelOrder(GroupCategory category)
	{
		switch (category)
		{
			case GroupCategory.Classic:
				return Classic;

			case GroupCategory.Riddles:
				return Riddles;

			case GroupCategory.Trivia:
				return Trivia;
		}

		return null;
	}
}
