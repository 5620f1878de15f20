/*
 * Formats a MethodInfo for log output as a single line starting with "| ", then the return type's
 * full name, the method name, and any generic argument names and parameters.
 */
using System.Reflection;
using System.Text;

namespace GTFlow.Core.Utilities; 


public static class MethodInfoUtils {
    public static string ToString(this MethodInfo methodInfo) {
        
        var sb = new StringBuilder("| " + methodInfo.ReturnType.FullName + " " + methodInfo.Name);

        if (methodInfo.ContainsGenericParameters){
            // Each generic argument name gets a trailing comma, so two arguments give "<T,U,>".
            sb.Append('<');
            var genericTypes = methodInfo.GetGenericArguments();
            foreach (var gtype in genericTypes) {
                sb.Append(gtype.Name + ",");
            }
            sb.Append('>');
        }

        var parameters = methodInfo.GetParameters();
        // Parameterless methods get no parentheses. Each parameter keeps its trailing ", ", so a
        // string s becomes "(System.String s, )", and an optional one gets "?" after the type.
        if (parameters.Length != 0) {
            sb.Append('(');
            foreach (var param in parameters) {
                // FullName can be null, e.g. for generic parameter types, so an empty string is
                // written instead.
                sb.Append(param.ParameterType.FullName ?? "");
                if (param.IsOptional) 
                    sb.Append('?');
                sb.Append(" " + param.Name + ", ");
            }
            sb.Append(")");
        }
        return sb.ToString();
    }
}
