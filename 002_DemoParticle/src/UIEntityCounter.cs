/*
 * Writes the GameManager's per-type totals, the seconds since start and a frames-per-second figure
 * into the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEntityCounter : MonoBehaviour
{
	Text tex;
	public GameManager Manager;
	float time;
	float elapsedTime;
	short frames;
	float FPS;
	float updateInterval = 0.3f;

	// Use this for initialization
	void Start()
	{
		time = 0;
		elapsedTime = 0;
		frames = 0;
		FPS = 0f;
		Manager = FindObjectOfType<GameManager>();
		tex = GetComponent<Text>();
	}

	// Update is called once per frame
	void Update()
	{
		time += Time.deltaTime;

		tex.text = "Plant Count: " + Manager.plantCount
			+ "\nHerbivore Count: " + Manager.herbCount
			+ "\nCarnivore Count: " + Manager.carCount;

		tex.text += "\nTime run: " + time.ToString("f2");

		elapsedTime += Time.deltaTime;

		frames++;
		// FPS is averaged over windows of at least 0.3 seconds; e.g. 18 frames in 0.3 s gives 60.
		if (elapsedTime >= updateInterval)
		{
			FPS = frames / elapsedTime;
			elapsedTime = 0;
			frames = 0;
		}
		tex.text += "\nFPS: " + FPS.ToString("f2");
	}
}
