// Namespaces that files import but nothing in them is used.
namespace Security
{
}

namespace ObroMex.Networking
{
}

namespace ObroMex.Match3.Matching
{
}
