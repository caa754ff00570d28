/*
 * Declares the WPF application class, whose constructor adds no startup logic.
 */
namespace LeVraiPPE {
    public partial class App : System.Windows.Application {
        public App() {
        }
    }
}
