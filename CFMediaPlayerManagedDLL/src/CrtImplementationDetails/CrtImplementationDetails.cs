// The C++/CLI start-up types the module initialisation helpers point at.
namespace CrtImplementationDetails
{
    internal struct LanguageSupport { }
    internal struct ThisModule { }
    internal struct Progress { internal enum State { NotStarted = 0 } }
}
