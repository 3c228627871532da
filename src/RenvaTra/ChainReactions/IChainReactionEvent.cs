/*
 * Chain reaction events with Begin, Update and End steps and a completion check, reading time from
 * a settable provider. Time events also carry a reference to their chain reaction.
 */
namespace RenvaTra.ChainReactions
{
    public interface IChainReactionTimeEvent : IChainReactionEvent
    {
        ChainReaction chainReaction { get; set; }
    }

    public interface IChainReactionEvent
    {
        ITimeProvider timeProvider { get; set; }

        void Begin();
        void Update();
        void End();

        bool CheckComplete();
    }
}
