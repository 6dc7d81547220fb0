using UnityEngine;
using System.Collections;

public class HSController : MonoBehaviour {

	public Scores highscores;

	// 0 forest 1, 1 forest 2, 2 forest 3, 3 forest 4, 4 factory 1, 5 factory 2, 6 factory 2 secret, 
	string[] levelNames;

	// Remember to use the same secret key on the PHP page!
	private string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server

	public string addScoreURL = "highscores.example/unity_test/addscore.php?"; //be sure to add a ? to your url
	public string highscoreURL = "highscores.example/unity_test/display.php?";
	
	void Start() {
		
		// Set true up front; any failed fetch in GetScores turns it false.
		Singleton<Game>.Instance.gotOnlineScore = true;
		highscores = new Scores();
		levelNames = new string[7];
		levelNames[0] = "L1Wald";
		levelNames[1] = "L2Wald";
		levelNames[2] = "L3Wald";
		levelNames[3] = "L5Wald";
		levelNames[4] = "L6Fabrik";
		levelNames[5] = "L8Fabrik";
		levelNames[6] = "L8FabrikS2";
		
		UpdateScores();

	}

	public IEnumerator PostScores(string name, string level, float score)
	{
		//This connects to a server side php script that will add the name and score.
		// Supply it with a string representing the players name and the players score.
		string hash = Md5Sum(name + level + score + secretKey);

		string post_url = addScoreURL + "name=" + WWW.EscapeURL(name) + "&level=" + WWW.EscapeURL(level) + "&score=" + score + "&hash=" + hash;
		
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done
		
		if (hs_post.error != null) {
			print("There was an error posting the high score: " + hs_post.error);
		}
	}

	private void UpdateScores()
	{
		//Get the scores of every level from the server.
		for (int i=0;i<7;++i)
		{
			StartCoroutine(GetScores(i));
		}
	}
	
	// remember to use StartCoroutine when calling this function!
	private IEnumerator GetScores(int level) {
		string url = highscoreURL + "level=" + WWW.EscapeURL(levelNames[level]);
		WWW hs_get = new WWW(url);
		yield return hs_get;
		
		if (hs_get.error != null) {
			print("There was an error getting the high score: " + hs_get.error);
			Singleton<Game>.Instance.gotOnlineScore = false;
		} else {
			// An empty reply leaves the existing scores for this level unchanged.
			if(hs_get.text == string.Empty){
				yield break;
			}
			string[] entries = hs_get.text.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			int len = entries.Length;
			// Takes at most the first three lines. A line without a tab, or with a non-numeric
			// second field, throws and ends this coroutine.
			for (int i = 0; i < len && i < 3; ++i){
				string[] entr = entries[i].Split('\t');
				highscores.level[level].scores[i].name = entr[0];
				highscores.level[level].scores[i].bestTime = System.TimeSpan.FromSeconds(float.Parse(entr[1]));
			}
		}
	}

	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hashed bytes back to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, e.g. 10 gives "0a". Sixteen bytes give
			// 32 characters, so the final PadLeft leaves the length as it is.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
}
