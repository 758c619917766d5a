/*
 * A trigger volume that deals Damage to the local player, only when the entering collider is the
 * player's CharacterResource object, and passes no attacker.
 */
using UnityEngine;

/// <summary>
/// 데미지 충돌체
/// </summary>
public class YMDamageCollision : MonoBehaviour 
{
    public int Damage;
    void OnTriggerEnter(Collider other)
    {
        YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
        if (Player == null)
            return;
        if ( Player.CharacterResource != other.gameObject)
            return;
        Player.Hit(null, Damage);
    }
    void OnTriggerExit(Collider other)
    {
        
    }
}
