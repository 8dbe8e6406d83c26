/*
 * Drives the starfield particle system from the player's speed. On each physics step it reads
 * GameManager's _playerSpeed and applies the matching preset of simulation speed, particle size,
 * streak length and particle cap. The same preset also writes _ExpScrollMultiple back to
 * GameManager, so this component is what sets that shared multiplier.
 */
using UnityEngine;

public class BackGround_Star : MonoBehaviour
{

    public ParticleSystem _particleSystem;
    int playerSpeed;

    void FixedUpdate()
    {
        playerSpeed = GameManager.instance._playerSpeed;
        UpdateParticleSystemParameters();
    }


    private void UpdateParticleSystemParameters()
    {
        ParticleSystem.MainModule main = _particleSystem.main;
        ParticleSystemRenderer particleSystemRenderer = _particleSystem.GetComponent<ParticleSystemRenderer>();

        // Higher speeds run the simulation faster and stretch streaks longer but lower the cap.
        // For example, speed 2 gives 4x simulation, length scale 16, 256 particles and a
        // multiplier of 100.
        switch (playerSpeed)
        {
            case 0:
                main.simulationSpeed = 1f;
                main.startSize = 0.15f;
                particleSystemRenderer.lengthScale = 2f;
                main.maxParticles = 512;
                GameManager.instance._ExpScrollMultiple = 1f;
                break;
            case 1:
                main.simulationSpeed = 2f;
                main.startSize = 0.2f;
                particleSystemRenderer.lengthScale = 4f;
                main.maxParticles = 512;
                GameManager.instance._ExpScrollMultiple = 50f;
                break;
            case 2:
                main.simulationSpeed = 4f;
                main.startSize = 0.2f;
                particleSystemRenderer.lengthScale = 16f;
                main.maxParticles = 256;
                GameManager.instance._ExpScrollMultiple = 100f;
                break;
            case 3:
                main.simulationSpeed = 8f;
                main.startSize = 0.4f;
                particleSystemRenderer.lengthScale = 64f;
                main.maxParticles = 256;
                GameManager.instance._ExpScrollMultiple = 200f;
                break;
            // Any speed outside 0 to 3 falls back to the speed-0 preset, except for a smaller 0.1
            // start size.
            default:
                main.simulationSpeed = 1f;
                main.startSize = 0.1f;
                particleSystemRenderer.lengthScale = 2f;
                main.maxParticles = 512;
                GameManager.instance._ExpScrollMultiple = 1f;
                break;
        }
    }
}
