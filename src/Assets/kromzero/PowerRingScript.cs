using UnityEngine;

public class PowerRingScript : MonoBehaviour
{
    public KromnZero player;
    public float powerUpDuration = 10f;

    float timeLeft;

    public void AwakePowerUp()
    {
        timeLeft = powerUpDuration;
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;

        if (timeLeft <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    //The ring goes away on time out or on a fall: the player can die again
    void OnDisable()
    {
        player.CanDie();
    }
}
