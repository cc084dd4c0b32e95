using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The damage gate of the boy (next to the PlayerController) or the girl (next to the BalloonController):
/// an enemy's attack is handed on unless the character is invincible; then it is invincible for a while,
/// its renderers blinking.
/// </summary>
public class InvincibleTimer : MonoBehaviour
{
	private bool isBoy;
	private bool invincible;

	private void Awake()
	{
		isBoy = GetComponent<PlayerController>() != null;
	}

	private void OnEnable()
	{
		if (isBoy)
			Messenger<PlayerController.InjureBodypart>.AddListener("enemy tries to attack the player", OnAttack);
		else
			Messenger.AddListener("enemy tries to attack girl", OnAttackGirl);
	}

	private void OnDisable()
	{
		if (isBoy)
			Messenger<PlayerController.InjureBodypart>.RemoveListener("enemy tries to attack the player", OnAttack);
		else
			Messenger.RemoveListener("enemy tries to attack girl", OnAttackGirl);
	}

	private void OnAttackGirl()
	{
		OnAttack(PlayerController.InjureBodypart.NONE);
	}

	private void OnAttack(PlayerController.InjureBodypart bodypart)
	{
		if (invincible)
			return;

		Messenger<PlayerController.InjureBodypart>.Invoke("player_attack_hit", bodypart);
		Messenger.Invoke("decrease mood");

		if (isBoy)
			StartCoroutine(BeInvincible(God.GOD.Settings.settingsBoy.maxInvincibleTime, God.GOD.Settings.settingsBoy.invincibleBlinkingInterval));
		else
			StartCoroutine(BeInvincible(God.GOD.Settings.settingsGirl.maxInvincibleTime, God.GOD.Settings.settingsGirl.invincibleBlinkingInterval));
	}

	// switches the shown renderers on and off every blinking interval (in seconds) until the time is up
	private IEnumerator BeInvincible(float invincibleTime, float blinkingInterval)
	{
		invincible = true;

		List<Renderer> renderers = new List<Renderer>();
		foreach (Renderer meshRenderer in GetComponentsInChildren<Renderer>())
		{
			if (meshRenderer.enabled)
				renderers.Add(meshRenderer);
		}

		for (float time = 0f; time < invincibleTime; time += blinkingInterval)
		{
			foreach (Renderer meshRenderer in renderers)
				meshRenderer.enabled = !meshRenderer.enabled;

			yield return new WaitForSeconds(blinkingInterval);
		}

		foreach (Renderer meshRenderer in renderers)
			meshRenderer.enabled = true;

		invincible = false;
	}
}
