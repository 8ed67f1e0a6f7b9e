using UnityEngine;

public class WindZoneScript : MonoBehaviour
{
    private bool facingRight;

    //the sprite is flipped when facing right, as the spikes are
    public void SetFacingRight(bool isFacingRight)
    {
        facingRight = isFacingRight;
        GetComponent<SpriteRenderer>().flipX = isFacingRight;
    }
}
