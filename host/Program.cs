// Usage: host <service interface> <method> [JSON argument ...]
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using FluentValidation;
using gardenor.lims.host;
using gardenor.lims.questionnaire;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.ExceptionHandling;

// Web defaults give camelCase names and case-insensitive reading. Relaxed escaping prints
// non-ASCII text as it is.
var json = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
using var application = await questionnaireHostModule.StartAsync();
using var scope = application.ServiceProvider.CreateScope();

// args[0] must name exactly one interface in the application module's assembly, or Single throws.
var serviceType = typeof(questionnaireApplicationModule).Assembly.GetTypes().Single(type => type.IsInterface && type.Name == args[0]);
// Inherited interfaces are searched too, so ICrudAppService methods are found. A name declared
// more than once makes Single throw.
var method = serviceType.GetInterfaces().Append(serviceType).SelectMany(type => type.GetMethods()).Single(method => method.Name == args[1]);
// Parameter i reads args[i + 2]. A missing argument is read from "null", which suits only
// reference or nullable types.
var arguments = method.GetParameters()
    .Select((parameter, i) => JsonSerializer.Deserialize(i + 2 < args.Length ? args[i + 2] : "null", parameter.ParameterType, json))
    .ToArray();
try
{
    // DoNotWrapExceptions lets the service's own exception reach the catch, so its code and
    // validation errors can be read.
    var task = (Task)method.Invoke(scope.ServiceProvider.GetRequiredService(serviceType), BindingFlags.DoNotWrapExceptions, null, arguments, null);
    await task;
    // A plain Task has no Result property, so null is printed.
    Console.WriteLine(JsonSerializer.Serialize(method.ReturnType.GetProperty("Result")?.GetValue(task), json));
    return 0;
}
catch (Exception e)
{
    Console.WriteLine(JsonSerializer.Serialize(new
    {
        e.Message,
        Code = (e as IHasErrorCode)?.Code,
        Errors = (e as ValidationException)?.Errors.Select(error => error.ErrorMessage)
    }, json));
    return 1;
}
