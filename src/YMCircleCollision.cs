/*
 * A circular trigger that, each frame, tests overlap against the local player's own circle and
 * calls Collision on the attached YMGameObject when they overlap. Both circles are centred on a
 * transform position plus OffsetPos. The test compares the squared distance with the squared sum
 * of the two radii. While the object manager's ShowCollision flag is on, a debug prefab sized to
 * the diameter is shown.
 */
using UnityEngine;

/// <summary>
/// 원 충돌체
/// </summary>
public class YMCircleCollision : MonoBehaviour 
{
    public int Radius = 50;
    public Vector3 OffsetPos;
    public YMGameObject _YMGameObject;
    GameObject TestCollision;
    Vector3 TestCollisoinScale;
    void Update()
    {
        ShowCollision();

        if (_YMGameObject == null)
            return;
        YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
        if (Player == null)
            return;
        // The player's own circle is skipped so that it never collides with itself.
        if (Player._CircleCollision == this)
            return;

        
        Vector3 PlayerPos = Player.CharacterResource.transform.position;
        PlayerPos = PlayerPos + Player._CircleCollision.OffsetPos;

        Vector3 TargetPos = gameObject.transform.position;
        TargetPos = TargetPos + OffsetPos;
        
        Vector3 DiffVector = PlayerPos - TargetPos;
        float Distance = DiffVector.magnitude;

        float ApplyRadius = Player._CircleCollision.Radius + Radius;
        // This fires every frame while the circles overlap, not only on entry. For example, radii
        // of 50 and 50 trigger at 100 units apart or less.
        if (DiffVector.sqrMagnitude <= ApplyRadius * ApplyRadius)
        {
            _YMGameObject.Collision(Player);
        }
        
    }
    void ShowCollision()
    {
        if (YMObjectManager.GetInstance().ShowCollision == false)
        {
            if (TestCollision != null)
            {
                TestCollision.SetActive(false);
            }
            return;
        }

        if (TestCollision == null)
        {
            TestCollision = YMManagerOfManager.GetInstance().CreateObject("Prefabs/Editor/CollisionTest");
        }
        else
        {
            TestCollision.SetActive(true);
        }

        Vector3 Pos = transform.position + OffsetPos;
        TestCollision.transform.position = Pos;
        TestCollisoinScale.x = Radius * 2f;
        TestCollisoinScale.y = Radius * 2f;
        TestCollisoinScale.z = 1f;
        TestCollision.transform.localScale = TestCollisoinScale;
    }
    void OnDestroy()
    {
        if (TestCollision == null)
            return;
        YMManagerOfManager.GetInstance().RemoveObject(TestCollision);
    }
}
