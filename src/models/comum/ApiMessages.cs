/*
 * Holds user-facing API texts in English, Portuguese and Spanish, with one static string per
 * language for each message. Callers pick a text by field name, so a new message needs all three
 * language fields to stay complete. The fields are static and not readonly, so an assignment
 * anywhere changes the text for every later reader in the process.
 */
namespace fentera.models.comum
{
    public static class ApiMessages
    {
        /// <summary>
        /// Each message group lists en, pt and then the Spanish text; keep that order when adding
        /// groups.
        /// </summary>
        public static string error_message_en = "Something went wrong!";
        public static string error_message_pt = "Ocorreu um erro!";
        public static string error_message_es = "Ha ocurrido un error!";

        public static string text_sent_en = "Text sent successfully.";
        public static string text_sent_pt = "Texto enviado com sucesso.";
        public static string text_sent_es = "Texto enviado con éxito.";

        public static string text_blank_en = "Blank text!";
        public static string text_blank_pt = "Texto em branco!";
        public static string text_blank_es = "Texto en blanco!";

        public static string success_en = "Success";
        public static string success_pt = "Sucesso";
        public static string success_es = "Éxito";

        public static string invalid_code_en = "Invalid code!";
        public static string invalid_code_pt = "Código inválido!";
        public static string invalid_code_es = "Código no válido!";

        public static string text_saved_en = "Text saved successfully.";
        public static string text_saved_pt = "Texto salvo com sucesso.";
        public static string text_saved_es = "Texto salvo con éxito.";

        public static string no_file_en = "File not attached!";
        public static string no_file_pt = "Arquivo não anexado!";
        public static string no_file_es = "Archivo no adjunto!";

        public static string msg_sent_en = "Message sent successfully.";
        public static string msg_sent_pt = "Mensagem enviada com sucesso.";
        public static string msg_sent_es = "Mensaje enviado con éxito.";

        /// <summary>
        /// zoom_res holds the success text and zoom_no_res the failure text for a response.
        /// </summary>
        public static string zoom_res_en = "Responded successfully.";
        public static string zoom_res_pt = "Respondido com sucesso.";
        public static string zoom_res_es = "Contestado con éxito.";

        public static string zoom_no_res_en = "Unable to respond";
        public static string zoom_no_res_pt = "Ausência de resposta";
        public static string zoom_no_res_es = "Falta de respuesta";

        /// <summary>
        /// From this group on, the Spanish field ends in _sp rather than _es, so code that chooses
        /// fields by suffix must handle both.
        /// </summary>
        public static string no_aluno_en = "Student not found!";
        public static string no_aluno_pt = "Aluno não encontrado!";
        public static string no_aluno_sp = "Estudiante no encontrado!";

        public static string invalid_credential_en = "Invalid credentials!";
        public static string invalid_credential_pt = "Credenciais inválidas!";
        public static string invalid_credential_sp = "Credenciales no válidas!";

        public static string _en = "";
        public static string _pt = "";
        public static string _sp = "";
    }
}
