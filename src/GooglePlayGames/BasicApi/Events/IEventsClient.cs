/*
 * Declares event visibility and a client contract that fetches all events or one event through
 * status callbacks, and increments an event by a step count.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        /// <summary>
        /// Numbering starts at 1, so Revealed is 2 and zero matches no member.
        /// </summary>
        Hidden = 1,
        Revealed
    }

    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);

        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
