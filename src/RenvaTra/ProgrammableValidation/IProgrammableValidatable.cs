/*
 * Something that validates itself and reports the outcome to the handler it is given.
 */
using RenvaTra.InCommon;

namespace RenvaTra.ProgrammableValidation
{
    public interface IProgrammableValidatable
    {
        void Validate(OperationResultHandler pHandler);
    }
}
