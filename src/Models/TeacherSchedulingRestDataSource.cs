/*
 * Generates a month of sample class appointments for a Syncfusion schedule and hands out one
 * shared collection of them. The constructor fills parallel lists, each TotalDays long, of random
 * hours, start times, end times, subjects and colors, then combines them by index into
 * ScheduleAppointment objects. Times are relative to the day the shared instance is first built,
 * and later calls return the same appointments.
 */
using System;
using System.Collections.Generic;
using Syncfusion.SfSchedule.XForms;

using Xamarin.Forms;

namespace ZendaDex.Core.Models
{
    public class TeacherSchedulingRestDataSource
    {
        List<string> classes;
        List<Color> color_collection;
        List<DateTime> start_time_collection;
        List<DateTime> end_time_collection;
        ScheduleAppointmentCollection Appointments { get; set; }
        int TotalDays = 30;
        List<int> randomNums = new List<int>();
        static TeacherSchedulingRestDataSource instance;

        /// <summary>
        /// Order matters: the start and end lists read the random hours by index, so those must
        /// exist first, and every list must be full before IntializeAppoitments indexes them all.
        /// </summary>
        public TeacherSchedulingRestDataSource()
        {
            Appointments = new ScheduleAppointmentCollection();
            CreateRandomNumbersCollection();
            CreateStartTimeCollection();
            CreateEndTimeCollection();
            CreateSubjectCollection();
            CreateColorCollection();
            IntializeAppoitments(TotalDays);
        }

        public static ScheduleAppointmentCollection GetDataSource()
        {
            if(instance == null)
            {
                instance = new TeacherSchedulingRestDataSource();
            }

            return instance.Appointments;
        }

        /// <summary>
        /// count must not exceed TotalDays, because each list holds exactly TotalDays entries and
        /// is read at index i.
        /// </summary>
        void IntializeAppoitments(int count)
        {
            for (int i = 0; i < count; i++)
            {
                var meeting = new ScheduleAppointment()
                {
                    Color = color_collection[i],
                    Subject = classes[i],
                    StartTime = start_time_collection[i],
                    EndTime = end_time_collection[i]
                };
                this.Appointments.Add(meeting);
            }
        }

        void CreateSubjectCollection()
        {
            classes = new List<string>();
            for (int i = 0; i < TotalDays; i++)
            {
                classes.Add("Class " + (i + 1));
            }
        }

        void CreateColorCollection()
        {
            Random random = new Random();
            color_collection = new List<Color>();
            for (int index = 0; index < TotalDays; index++)
            {
                // Random.Next(0x1000000) returns 0 to 0xFFFFFF, and the FF prefix makes it an
                // opaque #AARRGGBB color; for example, 0x00A1B2 yields "#FF00A1B2".
                string color = String.Format("#FF{0:X6}", random.Next(0x1000000));

                color_collection.Add(Color.FromHex(color));
            }
        }

        void CreateRandomNumbersCollection()
        {
            randomNums = new List<int>();
            Random random = new Random();
            for (int index = 0; index < TotalDays; index++)
            {
                // The upper bound is exclusive, so start hours run from 9 to 14.
                int number = random.Next(9, 15);
                randomNums.Add(number);
            }
        }

        void CreateStartTimeCollection()
        {
            start_time_collection = new List<DateTime>();
            var current = DateTime.Now;
            int num = 0;
            // Day offsets run from -5 to TotalDays - 6 while num walks the hour list from 0, so
            // the first entry is five days ago at randomNums[0] o'clock.
            for (int i = -5; i < TotalDays - 5; i++, num++)
            {
                var addHours = new DateTime(current.Year, current.Month, current.Day, randomNums[num], 0, 0);
                var start = addHours.AddDays(i);
                start_time_collection.Add(start);
            }
        }

        void CreateEndTimeCollection()
        {
            Random rand = new Random();
            end_time_collection = new List<DateTime>();
            var current = DateTime.Now;
            int num = 0;
            for (int i = -5; i < TotalDays - 5; i++, num++)
            {
                var addHours = new DateTime(current.Year, current.Month, current.Day, randomNums[num] + 1, 0, 0);
                // The end falls one hour past the start hour, on the start's day plus 0 to 2 extra
                // days; a 14:00 start ends at 15:00 that day or up to two days later.
                var endTime = addHours.AddDays(i + rand.Next(3));
                end_time_collection.Add(endTime);
            }
        }
    }
}
