-- Writing texts (MyText): texts of a level, their release to classes and students, and the
-- messages between teacher and student, which recordings (TP_ORIGEM 2) and homework
-- (TP_ORIGEM 3) share with texts (TP_ORIGEM 1).

CREATE TABLE TB_MEMO_TEXTOS (
    ID_MEMO_TEXTO BIGSERIAL PRIMARY KEY,
    ID_NIVEL BIGINT NOT NULL,
    DS_TITULO VARCHAR(200) NOT NULL,
    DS_INTRO TEXT,
    ID_SITUACAO BIGINT NOT NULL DEFAULT 1, -- 1 Ativo (may be released), 2 A corrigir (itexto.alterar_corrigir)
    DT_INCL TIMESTAMP NOT NULL DEFAULT now(),
    ID_USU_INCL BIGINT,
    DH_ALT TIMESTAMP NOT NULL DEFAULT now(),
    ID_USU_ALT BIGINT
);

-- A text released to a whole class.
CREATE TABLE TB_MEMO_TEXTOS_TURMA (
    ID_MEMO_TEXTO BIGINT NOT NULL REFERENCES TB_MEMO_TEXTOS,
    CODIGO_TURMA BIGINT NOT NULL,
    DH_LIBERACAO TIMESTAMP NOT NULL DEFAULT now(),
    ID_USU_INCL BIGINT,
    PRIMARY KEY (ID_MEMO_TEXTO, CODIGO_TURMA)
);

CREATE TABLE TB_MEMO_TEXTOS_ALUNO_SIT (
    ID_SITUACAO BIGINT PRIMARY KEY,
    DS_SITUACAO VARCHAR(50) NOT NULL
);
INSERT INTO TB_MEMO_TEXTOS_ALUNO_SIT VALUES
    (1, 'Liberado'), (2, 'Enviado'), (3, 'Em correção'), (4, 'Corrigido'),
    (5, 'Correção enviada'), (6, 'Finalizado');

-- A text released to a student in a class; ID_SITUACAO as TB_MEMO_TEXTOS_ALUNO_SIT; DH_REF the
-- last change; the NT_ columns the correction's marks.
CREATE TABLE TB_MEMO_TEXTOS_ALUNO (
    ID_ALUNO BIGINT NOT NULL REFERENCES TB_ALUNO,
    ID_MEMO_TEXTO BIGINT NOT NULL REFERENCES TB_MEMO_TEXTOS,
    ID_TURMA BIGINT NOT NULL,
    ID_SEQ BIGSERIAL,
    ID_SITUACAO BIGINT NOT NULL DEFAULT 1 REFERENCES TB_MEMO_TEXTOS_ALUNO_SIT,
    DH_REF TIMESTAMP NOT NULL DEFAULT now(),
    ID_PROFESSOR BIGINT,
    NT_S VARCHAR(20),
    NT_CC VARCHAR(20),
    NT_V VARCHAR(20),
    NT_TC VARCHAR(20),
    NT_TT VARCHAR(20),
    PRIMARY KEY (ID_ALUNO, ID_MEMO_TEXTO, ID_TURMA)
);

-- Messages on a student's task: TP_ORIGEM 1 text, 2 recording, 3 homework; ID_ORIGEM the text,
-- recording or package. FL_DIR 1 from the student, 2 from the teacher.
CREATE TABLE TB_MEMO_MESSENGER (
    ID_MSG BIGSERIAL PRIMARY KEY,
    ID_ALUNO BIGINT NOT NULL REFERENCES TB_ALUNO,
    TP_ORIGEM INT NOT NULL,
    ID_ORIGEM BIGINT NOT NULL,
    ID_TURMA BIGINT,
    ID_PROFESSOR BIGINT,
    DS_MSG TEXT,
    DH_MSG TIMESTAMP NOT NULL DEFAULT now(),
    FL_DIR SMALLINT NOT NULL,
    FL_ENVIADO SMALLINT NOT NULL DEFAULT 1, -- 0 a teacher's saved correction not sent yet
    ID_SEQ BIGINT
);

CREATE TABLE TB_MEMO_MESSENGER_ANEXO (
    ID_MSG BIGINT PRIMARY KEY REFERENCES TB_MEMO_MESSENGER,
    TP_ANEXO BIGINT,
    DS_ANEXO VARCHAR(1000)
);

-- The QR-code text session (imemo_class): the code a page asked for from DS_IP, then the student,
-- device and task (TP_ORIGEM, ID_ORIGEM as in TB_MEMO_MESSENGER) the app bound to it, and the text
-- typed on the page. ID_SITUACAO 1 Aguardando o app, 2 Vinculada, 3 Cancelada; a session with no
-- keepalive for 30 minutes has ended too.
CREATE TABLE TB_SEG_SESSAO_ALUNO (
    DS_UUID VARCHAR(36) PRIMARY KEY,
    DS_IP VARCHAR(64) NOT NULL,
    ID_SITUACAO BIGINT NOT NULL DEFAULT 1,
    ID_DISPOSITIVO BIGINT,
    ID_ALUNO BIGINT REFERENCES TB_ALUNO,
    TP_ORIGEM INT,
    ID_ORIGEM BIGINT,
    DS_TEXTO TEXT,
    DH_INCL TIMESTAMP NOT NULL DEFAULT now(),
    DH_ULT_ACESSO TIMESTAMP NOT NULL DEFAULT now(),
    DH_ALT TIMESTAMP NOT NULL DEFAULT now()
);
