namespace System.Windows.Controls { public class Control { } }
namespace System.Windows.Media.Animation { public class Storyboard { } }
