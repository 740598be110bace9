/*
 * Pushes nearby rigidbodies away from this object's position. It can be triggered by a UI button
 * click or by the Space key, and both routes call the same method, which also enables a blast
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBlastController : MonoBehaviour
{
    public Button energyButton;
    public Image energyBlastImage;
    public float blastForce = 10f;
    public float blastRadius = 5f;
    public LayerMask affectedLayers;

    private Transform blastCenter;

    private void Start()
    {
        energyButton.onClick.AddListener(TriggerEnergyBlast);
        blastCenter = transform;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            TriggerEnergyBlast();
        }
    }

    private void TriggerEnergyBlast()
    {
        energyBlastImage.enabled = true;

        // Only colliders on affectedLayers within blastRadius are gathered, and those without a
        // Rigidbody are skipped below.
        Collider[] colliders = Physics.OverlapSphere(blastCenter.position, blastRadius, affectedLayers);

        foreach (Collider collider in colliders)
        {
            Rigidbody rb = collider.GetComponent<Rigidbody>();
            if (rb != null)
            {
                Vector3 blastDirection = collider.transform.position - blastCenter.position;
                // Normalizing gives the same blastForce impulse at every distance inside the
                // radius, so only the direction depends on position.
                rb.AddForce(blastDirection.normalized * blastForce, ForceMode.Impulse);
            }
        }
    }
}
