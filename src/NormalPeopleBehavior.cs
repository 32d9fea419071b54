/*
 * Moves a civilian on a NavMeshAgent, either standing still or walking between randomly chosen
 * patrol points. Goal holds the current target, and Update sends the agent to it every frame.
 * OnTriggerStay picks a new point when the trigger the character touches sits exactly on Goal.
 * Hand or weapon triggers, or a collision with a live "Car", start the death animation and set
 * Goal to the character's own transform.
 */
using UnityEngine;
using UnityEngine.AI;


    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(NavMeshAgent))]
    [RequireComponent(typeof(CapsuleCollider))]

    [AddComponentMenu("Add NavMeshAgent component and set the size to capsule collider manually.")]

public class NormalPeopleBehavior : MonoBehaviour
{
    
    /// <summary>
    /// When true, PatrolingPoints needs at least one entry, because Start indexes it directly.
    /// </summary>
    public bool CanPatrol = false;
    public Transform[] PatrolingPoints;
    public Transform Goal;

    NavMeshAgent agent;
    bool IsAlive = true;
   int CurrentNum; 
   int NextNum;
    
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        CurrentNum = Random.Range(0, PatrolingPoints.Length);

        if (CanPatrol == false)
        {
            GetComponent<Animation>().CrossFade("Idle", .3f);
            // Using its own transform as the goal keeps the destination on the character's current
            // position, so it stays put.
            Goal = transform;
        }

        else
        {
            GetComponent<Animation>().CrossFade("Walk", .3f);
            Goal = PatrolingPoints[CurrentNum];
        }
    }

    // Update is called once per frame
    void Update()
    {
            // The destination is set before the IsAlive check, so after death the agent heads to
            // its own position from the next frame on.
            agent.destination = Goal.position;
        

           if(IsAlive == false)
           {
               Goal = transform;
           }
        
    }

    /// <summary>
    /// If the new draw matches the current index, only CurrentNum is redrawn and Goal is left
    /// unchanged, so a new choice is made on a later OnTriggerStay while the character still
    /// touches the point.
    /// </summary>
    void GenerateUniqueNumber()
    {
        NextNum = Random.Range(0, PatrolingPoints.Length);

        if (NextNum == CurrentNum)
        {
            CurrentNum = Random.Range(0, PatrolingPoints.Length);

        }
        else
        {
            CurrentNum = NextNum;
            Goal = PatrolingPoints[CurrentNum];
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Hand" || col.tag == "Weapon")
        {

            OnHurt();
        }

    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Car" && IsAlive ==true)
        {

            OnHurt();
        }
    }





    void OnTriggerStay(Collider col)
    {
        // The exact position match means only the trigger placed on the current goal point moves
        // the patrol on.
        if(col.transform.position == Goal.position)
        {
            GenerateUniqueNumber();
        }
    }

    public void OnHurt()
    {
        // Clearing the tag means later checks for this object's tag no longer match it; baseOffset
        // then lowers the agent for the death pose.
        gameObject.tag = "Untagged";

        IsAlive = false;

        GetComponent<Animation>().CrossFade("Death", .3f);
        GetComponent<NavMeshAgent>().baseOffset = .1f;
    }
}
