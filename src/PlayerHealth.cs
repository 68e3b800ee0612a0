using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Tracks health, the damage flash, the half-health face icon and the death slide.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
	public int startingHealth = 100;                            // The amount of health the player starts the game with.
	public int currentHealth;                                   // The current health the player has.
	public Slider healthSlider;                                 // Reference to the UI's health bar.
	public Image damageImage;                                   // Reference to an image to flash on the screen on being hurt.
	public AudioClip deathClip;                                 // The audio clip to play when the player dies.
	public PlayerInfo playerInfo;
	public float flashSpeed = 5f;                               // The speed the damageImage will fade at.
	public Color flashColour = new Color(1f, 0f, 0f, 0.1f);     // The colour the damageImage is set to, to flash.
	public CanvasGroup halfLifeIcon;
	public FaceIconController faceIcon;


	Animator anim;                                              // Reference to the Animator component.
	public AudioSource audioController;    								// Reference to the AudioSource component.
	AudioSource playerAudio;    								// Reference to the AudioSource component.
	PlayerController playerController;                          // Reference to the player's movement.
	public bool isDead = false;                                    // Whether the player is dead.
	bool damaged = false;                                       // True when the player gets damaged.
	private bool isHalfLife;
	private PlayerData playerData;

	void Awake ()
	{
		// With a PlayerInfo and a readable save, starting health and the bar's maximum come from
		// the save. Otherwise the inspector value of startingHealth is used.
		if(playerInfo != null)
			playerData = playerInfo.GetPlayerData();
		if(playerData != null)
		{
			startingHealth = (int)playerData.hp;
			healthSlider.maxValue = playerData.maxHP;
			healthSlider.value = startingHealth;
		}

		// Setting up the references.
		anim = GetComponentInChildren <Animator> ();
		playerAudio = GetComponent <AudioSource> ();
		playerController = GetComponent <PlayerController> ();
		
		// Set the initial health of the player.
		currentHealth = startingHealth;
	}
	void Update ()
	{

		// If the player has just been damaged...
		if(damaged && damageImage != null)
		{
			// ...set the colour of the damageImage to the flash colour.
			damageImage.color = flashColour;
		}
		// Otherwise...
		else if(damageImage != null)
		{
			// ...transition the colour back to clear.
			damageImage.color = Color.Lerp (damageImage.color, Color.clear, 
			                                flashSpeed * Time.deltaTime);
		}
		
		// Reset the damaged flag.
		damaged = false;

		// Integer halving: startingHealth 200 or 201 triggers below 100. isHalfLife makes the icon
		// play only once per life.
		if(currentHealth < startingHealth / 2 && ! isHalfLife && faceIcon != null)
		{
			faceIcon.Play("HalfHealth");
			isHalfLife = true;
		}
	}
	public void TakeDamage (int amount)
	{
		// Objects without a PlayerInfo, or a player in mutant state, never lose health through
		// this method.
		if(playerInfo != null && ! playerController.isMutant)
		{
			// Set the damaged flag so the screen will flash.
			damaged = true;

			// Reduce the current health by the damage amount.
			currentHealth -= amount;

			// Set the health bar's value to the current health.
			if(healthSlider != null)
			{
				// currentHealth may go below zero; the slider clamps to its own range.
				healthSlider.value = currentHealth;
			}

			// Play the hurt sound effect.
			playerAudio.Play ();
			// isDead keeps Death from running again when further hits land at zero or below.
			if(currentHealth <= 0 && !isDead)
			{
				Death ();
			}
		}
	}
	void Death ()
	{
		// Set the death flag so this function won't be called again.
		PlayerController.playerList.Remove(this);
		isDead = true;

		// Turn off the audio controller.
		if(audioController != null)
		{
			audioController.Stop ();
		}

		// Tell the animator that the player is dead.
		anim.SetTrigger ("Die");
		// The body slides 10 units along its forward axis over 2 s while the death animation
		// plays.
		StartCoroutine(DieMoving());
		// Set the audiosource to play the death clip and play it (this will stop the hurt sound from playing).
		playerAudio.clip = deathClip;
		playerAudio.Play ();
	}

	IEnumerator DieMoving () 
	{
		float elapsedTime = 0f;
		float time = 2f;
		Vector3 startPos = transform.position;
		Vector3 endPos = transform.position + (transform.forward * 10);
		while (elapsedTime < time) 
		{ 
			// t = elapsed / 2 s, so after 1 s the body is 5 units along. The loop ends before t
			// reaches 1, so the final frame stops just short of endPos.
			transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / time));
			elapsedTime += Time.deltaTime;
			yield return null; 
		}

		// Only objects not tagged "Player" are deactivated after the slide.
		if(gameObject.tag != "Player")
		{
			gameObject.SetActive(false);
		}
		
		yield return null;
	}
}
