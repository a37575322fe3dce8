// The project's own holder for one route callback and the reply it is called with.
using System;
using SimpleJson;

namespace Game.SlotGame.Server
{
    /// <summary>
    /// A one-shot route callback taken out of API.routesCallBacks, with the reply it gets.
    /// </summary>
    public class CallBackData
    {
        public Action<JsonObject> action;
        public JsonObject data;
    }
}
