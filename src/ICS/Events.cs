/*
 * Delegates and event data through which SearchEngine reports scan progress, status and error
 * messages, and a requested window rectangle to the screens. Each argument class is filled by its
 * constructor and can't be changed afterwards, since its setters are private.
 */
using System;
using System.Drawing;

namespace ICS
{
    public delegate void VoidDel();

    public delegate void MessageEventHandler(object sender, MessageEventArgs e);

    public delegate void StartupStatusEventHandler(object sender, StartupStatusEventArgs e);

    public delegate void SizeEventHandler(object sender, SizeEventArgs e);

    /// <summary>
    /// The startup steps in order; DoneDontTouch is the last status of a scan.
    /// </summary>
    public enum InitialStartupSteps
    {
        FindingLibraryFiles,
        DoneDontTouch
    }

    public class MessageEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public bool Error { get; private set; }

        /// <summary>
        /// Error stays false unless a caller passes true; OpenPlan passes true when a library file
        /// can't be read, so handlers can tell a failure from progress text.
        /// </summary>
        public MessageEventArgs(string message, bool error = false)
        {
            Message = message;
            Error = error;
        }
    }

    public class StartupStatusEventArgs : EventArgs
    {
        public InitialStartupSteps Step { get; private set; }

        /// <summary>
        /// The index in LandDistrict.Districts of the district being looked for.
        /// </summary>
        public int District { get; private set; }

        /// <summary>
        /// Scan raises FindingLibraryFiles with districts 1 to 12, then DoneDontTouch with
        /// Districts.Length, 13, which is a count one past the last index rather than a district.
        /// </summary>
        public StartupStatusEventArgs(InitialStartupSteps step, int district)
        {
            Step = step;
            District = district;
        }
    }

    public class SizeEventArgs : EventArgs
    {
        public Rectangle Rectangle { get; private set; }

        public SizeEventArgs(Rectangle rectangle)
        {
            Rectangle = rectangle;
        }
    }
}
