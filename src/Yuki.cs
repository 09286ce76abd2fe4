/*
 * Each piece registers a MovingU record in a shared static list and updates it every physics step,
 * so YukiGenerator can wait until nothing moves. A moving piece that falls below y -10 ends the
 * round by loading MoveScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Yuki : MonoBehaviour
{
    public string MoveScene = "";
    public static List<MovingU> isMoves = new List<MovingU>();
    private MovingU moving = new MovingU();
    private Rigidbody2D rigid;

    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        isMoves.Add(moving);
    }

    void FixedUpdate()
    {
        // Speeds at or below 0.01 count as at rest, so tiny physics jitter does not hold up the
        // next spawn.
        if (rigid.velocity.magnitude > 0.01f)
        {
            moving.isMove = true;
            // The fall check runs only in the moving branch, so the piece must still be moving
            // when it passes below -10.
            if (transform.position.y < -10)
            {
                SceneManager.LoadScene(MoveScene);
            }
        }
        else
        {
            moving.isMove = false;
        }
    }

}
public class MovingU
{
    public bool isMove;
}
