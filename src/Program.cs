/*
 * Serves one POST route that picks, by reflection, a public instance method of a servico_base
 * subclass in fentera.negocio and binds the JSON body's properties to its parameters by name,
 * ignoring case. When the ID_PASSAPORTE header is present, its session is given to a fresh
 * instance through setsessao before the call. The result or the error message is written back in a
 * _WSRET envelope: 404 when no method fits, 401 when the passport is refused, and 500 for any
 * other exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using fentera.comum;
using fentera.entity;
using fentera.negocio;

WebApplication app = WebApplication.CreateBuilder(args).Build();
// The cast selects MapPost's Delegate overload, so servico and metodo are bound from the route
// values of the same names.
app.MapPost("/api/{servico}/{metodo}", (Func<HttpContext, string, string, Task>)Program.atender);
app.Run();

/// <summary>
/// The host: POST /api/{servico}/{metodo} runs method metodo of class servico of fentera.negocio,
/// the JSON body's keys naming its parameters, and answers _WSRET as JSON.
/// </summary>
public partial class Program
{
    public static async Task atender(HttpContext ctx, string servico, string metodo)
    {
        _WSRET<object> ret = new _WSRET<object>();
        // Assembly.GetType returns null for an unknown name, and that leads to the 404 below.
        Type tipo = typeof(servico_base).Assembly.GetType("fentera.negocio." + servico);
        string corpo = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
        JObject json = string.IsNullOrWhiteSpace(corpo) ? new JObject() : JObject.Parse(corpo);

        MethodInfo metodoInfo = null;
        if (tipo != null && !tipo.IsAbstract && typeof(servico_base).IsAssignableFrom(tipo))
        {
            // A method qualifies only if it has a parameter for every body key and the body gives
            // a value for every non-optional parameter. Among those, the one with the most
            // parameters given wins, and a tie goes to the one with fewer parameters. Example: an
            // empty body to aluno/listar skips listar(long ID) and picks the paged listar, while
            // {"ID":5} picks listar(long ID).
            metodoInfo = tipo.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == metodo && m.Name != "setsessao" && m.DeclaringType != typeof(object))
                .Where(m => json.Properties().All(k => m.GetParameters().Any(p => string.Equals(p.Name, k.Name, StringComparison.OrdinalIgnoreCase)))
                         && m.GetParameters().All(p => p.IsOptional || json.GetValue(p.Name, StringComparison.OrdinalIgnoreCase) != null))
                .OrderByDescending(m => m.GetParameters().Count(p => json.GetValue(p.Name, StringComparison.OrdinalIgnoreCase) != null))
                .ThenBy(m => m.GetParameters().Length)
                .FirstOrDefault();
        }

        if (metodoInfo == null)
        {
            ctx.Response.StatusCode = 404;
            ret.erro = "Serviço ou método não encontrado: " + servico + "/" + metodo;
        }
        else
        {
            try
            {
                tb_seg_sessao sessao = null;
                // With no header the method runs without a session; a passport that login2 refuses
                // throws and ends in 401.
                string passaporte = ctx.Request.Headers["ID_PASSAPORTE"];
                if (!string.IsNullOrEmpty(passaporte))
                {
                    sessao = new seg_sessao().login2(passaporte, ctx.Connection.RemoteIpAddress?.ToString(), 0, 0, corpo);
                    if (sessao == null)
                        throw new SessaoInvalidaException();
                }

                // A new instance is made for each request, so no instance state carries over
                // between calls.
                servico_base instancia = (servico_base)Activator.CreateInstance(tipo);
                instancia.setsessao(sessao);
                object[] argumentos = metodoInfo.GetParameters().Select(p =>
                {
                    JToken valor = json.GetValue(p.Name, StringComparison.OrdinalIgnoreCase);
                    // Only optional parameters can be missing at this point, so DefaultValue
                    // applies to them; a value that cannot convert throws and gives 500.
                    return valor == null ? p.DefaultValue : valor.ToObject(p.ParameterType);
                }).ToArray();
                ret.objeto = metodoInfo.Invoke(instancia, argumentos);
            }
            catch (Exception ex)
            {
                // Invoke wraps the method's exceptions in TargetInvocationException; unwrapping it
                // lets SessaoInvalidaException choose the status and the service's own message
                // reach the caller.
                Exception erro = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                ctx.Response.StatusCode = erro is SessaoInvalidaException ? 401 : 500;
                ret.erro = erro.Message;
            }
        }

        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(JsonConvert.SerializeObject(ret));
    }
}
