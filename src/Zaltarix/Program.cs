/*
 * Starts the navigation aid with its main window.
 */
using System.Windows.Forms;

namespace Zaltarix {
  static class Program {
    [System.STAThread]
    static void Main() {
      Application.Run(new FormMain());
    }
  }
}
