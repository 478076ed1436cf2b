/*
 * Represents one service task: rate, quantity, discount, total, time tracking, completion details
 * and its parts. It derives from BindableObject, but only Parts raises a change notice; bound
 * views are not told when the other properties change.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.Models
{
    public class ServiceInfo : BindableObject
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public float Quantity { get; set; }
        public float Rate { get; set; }
        public float Discount { get; set; }
        public float Total { get; set; }
        public decimal Time { get; set; }
        public bool Completed { get; set; }
        public DateTime CompletedDate { get; set; }
        public string Technician { get; set; }
        public string Notes { get; set; }
        public int Category { get; set; }
        public string CategoryDescription { get; set; }
        public bool TimerActive { get; set; }
        public DateTime? TimerStartTime { get; set; }
        public string DateCompleted { get; set; }
        /// <summary>
        /// Prefixes "$ " to the N2 form under the current culture, so a Rate of 12.5 reads "$
        /// 12.50" in en-US.
        /// </summary>
        public string RateStr => "$ " + Rate.ToString("N2");
        public string TotalStr => "$ " + Total.ToString("N2");
        public bool IsTimerRunning { get; set; }
        public decimal TotalTime { get; set; }

        private List<PartInfo> _Parts;
        public List<PartInfo> Parts
        {
            get
            {
                return _Parts;
            }
            set
            {
                _Parts = value;
                OnPropertyChanged("Parts");
            }
        }

        /// <summary>
        /// Uses the current culture's short date; an unset CompletedDate is DateTime.MinValue and
        /// formats as 1/1/0001 in en-US.
        /// </summary>
        public string CompDate => CompletedDate.ToShortDateString();
        private string _accumulatedTime;

        public string AccumulatedTime
        {
            get
            {
                return _accumulatedTime;
            }
            set
            {
                _accumulatedTime = value;
            }
        }

    }
}
