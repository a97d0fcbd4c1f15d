// Stand-in for the LicenseSpring SDK: the exceptions that Ralrinor.LicenseManager catches.
namespace LicenseSpring;

public class LicenseSpringException(string message) : Exception(message);

public class LicenseNotFoundException(string message) : LicenseSpringException(message);

public class LicenseActivationException(string message) : LicenseSpringException(message);

public class LicenseDisabledException(string message) : LicenseSpringException(message);

public class LicenseExpiredException(string message) : LicenseSpringException(message);

public class MissingEmailException(string message) : LicenseSpringException(message);

public class NetworkException(string message) : LicenseSpringException(message);

public class LicenseServerException(string message) : LicenseSpringException(message);
