/*
 * Holds one villager at a time for a set duration. Starting hands the point a villager, plays its
 * animation, and can force its direction and position. Update then counts the timer down to end
 * the interaction. A new villager arriving first ends the current one's interaction.
 */
using UnityEngine;

public class InteractionPoint : MonoBehaviour
{
    [SerializeField] EVillagerInteractionAnimTrigger _animTrigger;
    [SerializeField][Tooltip("1 for left, -1 for right")] int _forcedDirection = 0;
    [SerializeField] float _duration = 1f;
    [SerializeField] bool _forceExactPosition = false;
    protected Villager _currentVillager;
    float _timer;

    public float Duration => _duration;

    void Update()
    {
        UpdateInteraction();
    }

    public virtual void StartInteraction(Villager villager)
    {
        if (_currentVillager != null)
        {
            EndInteraction();
        }

        _currentVillager = villager;
        villager.StartInteraction(_animTrigger);
        _timer = _duration;

        if (_forcedDirection != 0)
        {
            villager.ChangeDirection(_forcedDirection == 1);
        }

        if (_forceExactPosition)
        {
            villager.transform.position = transform.position;
        }
    }

    protected virtual void UpdateInteraction()
    {
        if (_timer > 0 && _currentVillager != null)
        {
            _timer -= Time.deltaTime;

            // The end fires once, on the frame the timer crosses zero. With a duration of 0 or
            // less the timer never runs, and the interaction ends only through another call.
            if (_timer <= 0)
            {
                EndInteraction();
            }
        }
    }

    public virtual void EndInteraction()
    {
        _currentVillager.EndInteraction();
        _currentVillager = null;
    }
}
