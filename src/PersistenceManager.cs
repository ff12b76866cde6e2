/*
 * A singleton that saves the Player as JSON under the "player" key in PlayerPrefs and reads it
 * back from there. Awake keeps its GameObject alive across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PersistenceManager : AdvancedMonoBehaviour<PersistenceManager>
{
	public PersistenceManager()
    {
    }

	protected void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
   
    public void Save(Player player)
    {
        string data = JsonUtility.ToJson(player);
        PlayerPrefs.SetString("player", data);
    }

    public Player Load()
    {
        string data = PlayerPrefs.GetString("player");
        return JsonUtility.FromJson<Player>(data);
    }
}
