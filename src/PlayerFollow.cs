/*
 * Makes a NavMesh agent wander. Whenever it has reached its destination, Update picks a random
 * WanderSpot and sends the agent to a random point near that spot's center.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
[System.Serializable]
public class WanderSpot
{
    public GameObject Center;
    public float WanderRadius;
}
public class PlayerFollow : MonoBehaviour
{
    public List<WanderSpot> Spots;
    private NavMeshAgent agent;
    void Start () {
        agent = this.GetComponent<NavMeshAgent>();
    }
    void Update ()
    {
        if (HasReachedDestination())
        {
            WanderSpot spot = Spots[UnityEngine.Random.Range(0, Spots.Count)];
            agent.SetDestination(RandomPosition(spot));  
        }
    }
    private bool HasReachedDestination()
    {
        return agent.remainingDistance <= agent.stoppingDistance;
    }
    private Vector3 RandomPosition(WanderSpot spot)
    {
        // The offset lies within WanderRadius of the center, and SamplePosition snaps it to the
        // nearest NavMesh point within that same radius.
        Vector3 pos = Random.insideUnitSphere * spot.WanderRadius;
        pos = pos + spot.Center.transform.position;
        NavMeshHit hit;
        NavMesh.SamplePosition(pos, out hit, spot.WanderRadius, NavMesh.AllAreas);
        return hit.position;
    }
}
