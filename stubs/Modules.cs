// Stand-in for ABP's Volo.Abp.Ddd.Application and Volo.Abp.FluentValidation modules (not served). Without
// Autofac, AbpDddApplicationModule does here what ABP's property injection and validation interceptor do.
using System;
using System.Linq;
using System.Reflection;
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            // Object mappers are found by their generic interface.
            context.Services.OnExposing(exposing => exposing.ExposedTypes.AddRange(exposing.ImplementationType.GetInterfaces()
                .Where(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IObjectMapper<,>))
                .Select(type => new ServiceIdentifier(type))));
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddTransient(typeof(IRepository<,>), typeof(EfCoreRepository<,>));
        }

        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            for (var i = 0; i < services.Count; i++)
            {
                var descriptor = services[i];
                var type = descriptor.IsKeyedService ? null : descriptor.ImplementationType;
                if (type == null || !typeof(IApplicationService).IsAssignableFrom(type) && !typeof(IEventHandler).IsAssignableFrom(type))
                {
                    continue;
                }
                // Properties are set only on application services and event handlers, and every
                // public setter gets provider.GetService, so an unregistered type sets null. ABP's
                // Autofac property injection leaves such properties as they are.
                services[i] = ServiceDescriptor.Describe(descriptor.ServiceType, provider =>
                {
                    var service = ActivatorUtilities.CreateInstance(provider, type);
                    foreach (var property in type.GetProperties().Where(property => property.SetMethod?.IsPublic == true))
                    {
                        property.SetValue(service, provider.GetService(property.PropertyType));
                    }
                    return descriptor.ServiceType.IsInterface && typeof(IApplicationService).IsAssignableFrom(descriptor.ServiceType)
                        ? ValidatingProxy.Create(descriptor.ServiceType, service, provider)
                        : service;
                }, descriptor.Lifetime);
            }
        }
    }

    // Validates each argument of a call through an application service's interface with the registered
    // FluentValidation validators, and throws before the method runs.
    public class ValidatingProxy : DispatchProxy
    {
        private object Target;
        private IServiceProvider Provider;

        public static object Create(Type interfaceType, object target, IServiceProvider provider)
        {
            var proxy = (ValidatingProxy)Create(interfaceType, typeof(ValidatingProxy));
            proxy.Target = target;
            proxy.Provider = provider;
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var failures = args.Where(arg => arg != null)
                .SelectMany(arg => Provider.GetServices(typeof(IValidator<>).MakeGenericType(arg.GetType())).Cast<IValidator>()
                    .SelectMany(validator => validator.Validate(new ValidationContext<object>(arg)).Errors))
                .ToList();
            if (failures.Count > 0)
            {
                // ABP's validation interceptor throws its own AbpValidationException; this stub
                // throws FluentValidation's ValidationException instead.
                throw new ValidationException(failures);
            }
            return method.Invoke(Target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

namespace Volo.Abp.FluentValidation
{
    public class AbpFluentValidationModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddConventionalRegistrar(new ValidatorRegistrar());
        }

        private class ValidatorRegistrar : ConventionalRegistrarBase
        {
            public override void AddType(IServiceCollection services, Type type)
            {
                foreach (var validatorType in type.GetInterfaces().Where(i => !type.IsAbstract && i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IValidator<>)))
                {
                    services.AddTransient(validatorType, type);
                }
            }
        }
    }
}
