namespace TeldeVio.MMML
{
    /// <summary>
    /// A container for one or more action nodes - essentally a sequential list of actions 
    /// carried out in sequence when invoked.
    /// </summary>
    class ActionList
    {
        /// <summary>
        /// A public array, so callers can replace or reorder actions in place.
        /// </summary>
        public ActionNode[] actions;
    }
}
