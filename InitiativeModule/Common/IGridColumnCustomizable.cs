/*
 * Lets a grid's parent apply its custom columns again after a reset.
 */
namespace InitiativeModule.Common
{
    internal interface IGridColumnCustomizable
    {
        void SetCustomGridColumns();
    }
}
