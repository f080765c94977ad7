using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// State of a task.
    /// </summary>
    public enum Status
    {
        NOT_STARTED, IN_PROGRESS, COMPLETED, WAITING_FOR_OTHER_PERSON, DEFERRED
    }

    /// <summary>
    /// A task with its dates, state, work figures and recurrence.
    /// </summary>
    [Serializable]
    public class TaskItem : GenericMessageItem
    {
        #region Fields

        public DateTime CommonStart;
        public DateTime StartDate;
        public DateTime DueDate;
        public DateTime DateCompleted;
        public Status Status;
        public int PercentComplete;
        public int ActualWork;
        public int TotalWork;
        public string Mileage;
        public string Companies;
        public string BillingInformation;
        public ItemRecurrence ObjectRecurrence;

        #endregion
    }
}
