/*
 * Forwards Unity trigger and collision callbacks on this object to registered subjects, but only
 * for colliders whose tag is switched on by one of the three public flags. Each of the six physics
 * callbacks filters through HasValidTag and an enabled or active check. NotifySubjects then calls
 * every subject with this object's name, the matching CollisionObserverState and the other
 * object's tag. AddObserver and RemoveObserver keep the subject list free of duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class CollisionObserver : MonoBehaviour, IObserver<CollisionObserverState, string>
{
    /// <summary>
    /// Each flag opts one tag into notifications, and triggeredByBoy enables the "Player" tag; with
    /// all three false, no contact is ever reported.
    /// </summary>
    public bool triggeredByBoy = false;
    public bool triggeredByGirl = false;
    public bool triggeredBySword = false;

    /// <summary>
    /// Subjects are notified in the order they were added, and the list holds each subject at most
    /// once.
    /// </summary>
    List<ISObserverSubject<CollisionObserverState, string>> subjects = new List<ISObserverSubject<CollisionObserverState, string>>();

    void OnTriggerEnter(Collider other)
    {
        // test, if object is relevant for observing
        if (HasValidTag(other.tag) && other.enabled)
            NotifySubjects(CollisionObserverState.TRIGGER_ENTER, other.tag);
    }

    void OnTriggerStay(Collider other)
    {
        // test, if object is relevant for observing
        if (HasValidTag(other.tag) && other.enabled)
            NotifySubjects(CollisionObserverState.TRIGGER_STAY, other.tag);
    }

    void OnTriggerExit(Collider other)
    {
        // test, if object is relevant for observing
        if (HasValidTag(other.tag) && other.enabled)
            NotifySubjects(CollisionObserverState.TRIGGER_EXIT, other.tag);
    }

    void OnCollisionEnter(Collision other)
    {
        // test, if object is relevant for observing
        if (HasValidTag(other.gameObject.tag) && other.gameObject.active)
            NotifySubjects(CollisionObserverState.COLLISION_ENTER, other.gameObject.tag);
    }

    void OnCollisionStay(Collision other)
    {
        // test, if object is relevant for observing
        if (HasValidTag(other.gameObject.tag) && other.gameObject.active)
            NotifySubjects(CollisionObserverState.COLLISION_STAY, other.gameObject.tag);
    }

    void OnCollisionExit(Collision other)
    {
        // test, if object is relevant for observing
        if (HasValidTag(other.gameObject.tag) && other.gameObject.active)
            NotifySubjects(CollisionObserverState.COLLISION_EXIT, other.gameObject.tag);
    }

    #region IObserver implementation

    /// <summary>
    /// Returns false without adding when the subject is already registered, so a repeated call
    /// cannot cause double callbacks.
    /// </summary>
    public bool AddObserver(ISObserverSubject<CollisionObserverState, string> observer)
    {
        if (!subjects.Contains(observer))
        {
            subjects.Add(observer);
            return true;
        }
        return false;
    }

    public bool RemoveObserver(ISObserverSubject<CollisionObserverState, string> observer)
    {
        if (subjects.Contains(observer))
        {
            subjects.Remove(observer);
            return true;
        }
        return false;
    }

    public void NotifySubjects(CollisionObserverState state, string message)
    {
        foreach (ISObserverSubject<CollisionObserverState, string> subj in subjects)
        {
            subj.Callback(gameObject.name, state, message);
        }
    }

    #endregion

        /// <summary>
        /// Exact, case-sensitive match: "Player" needs triggeredByBoy, "Girl" needs triggeredByGirl
        /// and "SwordCollider" needs triggeredBySword; any other tag returns false.
        /// </summary>
        private bool HasValidTag(string tag)
    {
            if ((tag == "Player" && triggeredByBoy) || (tag == "Girl" && triggeredByGirl) || (tag == "SwordCollider" && triggeredBySword))
                return true;
        return false;
    }


}
