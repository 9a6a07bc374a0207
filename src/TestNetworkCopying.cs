/*
 * Starts the test harness, running App with a TestWindow as its main window on the STA thread that
 * WPF requires.
 */
using System;
using System.Windows;

namespace NetworkCopying
{
    public class TestNetworkCopying
    {

        [STAThread]
        public static void Main(string[] args)
        {
            var app = new App();
            app.Run(new TestWindow());
        }

    }
}
