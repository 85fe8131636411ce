// Пространства имен, которые подключает ZenrorelBootstrapper; их типы не используются.
namespace Pelronix.Routes
{
}

namespace Pelronix.Customers.Zenrorel.Master.Routes
{
}

namespace Pelronix.Customers.Zenrorel.Master.Resources
{
}
