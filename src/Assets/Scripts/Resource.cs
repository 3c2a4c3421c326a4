using System;
using UnityEngine;

public class Resource : MonoBehaviour
{
    public ResourceTypes Type;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Fires only when one collider is a trigger and a Rigidbody is involved.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
    }
}
