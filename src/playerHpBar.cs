using UnityEngine;
using UnityEngine.UI;

public class playerHpBar : MonoBehaviour
{
	public Image progress;

	void Start()
	{
		progress.fillAmount = 1.0f;
	}

	// Update is called once per frame
	void Update()
	{
		// Polled every frame and used directly as the fill fraction, which is expected to lie in
		// 0..1.
		progress.fillAmount = dorveno.game.playerHPprogress;
	}
}
