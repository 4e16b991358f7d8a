/*
 * Declares a sink that receives an event type name plus a read-only map of event properties.
 */
using System.Collections.Generic;

namespace CyneRex.OpenMetrics.Amplitude
{
    public interface IAmplitudeProducer
    {
        void SendMessage(string eventType, IReadOnlyDictionary<string, object> eventProperties);
    }
}
