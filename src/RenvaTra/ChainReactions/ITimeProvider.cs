/*
 * Source of the current time as a float, read through Now.
 */
namespace RenvaTra.ChainReactions
{
    public interface ITimeProvider
    {
        float Now();    
    }
}
